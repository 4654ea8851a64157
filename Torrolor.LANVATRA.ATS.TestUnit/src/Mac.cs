/*
 * Writes the MAC address from the item table to the device over its command port, reads it back,
 * and checks that the two agree, logging each outcome as a sub-item. It enters equipment mode,
 * looks up the "mac" value, puts it in colon form, and sends a set command and then a get command.
 * Each command's "test result" must match "pass". The read-back address is taken from after "is:",
 * stripped of colons and compared with the table value, ignoring case. Any failure logs a FAIL
 * entry and returns a failed result, and exceptions are returned as a result rather than thrown.
 */
using System;
using System.Collections.Generic;
using Torrolor.LANVATRA.Common.Model;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.ATS.Common;

namespace Torrolor.LANVATRA.ATS.TestUnit
{
    public class Mac : IMac
    {
        /// <summary>
        /// MacTestFun
        /// </summary>
        /// <param name="atsPlatInput">写Log</param>
        /// <param name="deviceCommunicationInput">通信口</param>
        /// <param name="lst">Item->SubItem表数据</param>
        public ResultCommonModel MacTestFun(PlatformInput atsPlatInput,DeviceCommunicationInput deviceCommunicationInput, List<Item> lst)
        {
            // matchRegexString, cmd and logSeqName are reused by both the set step and the get
            // step.
            string matchRegexString = string.Empty;//匹配正则表达式
            string macInTable = string.Empty;//基表中读取出的Mac
            string macWrite = string.Empty;//设置到设备的Mac
            string macRead = string.Empty;//从机器读取的Mac
            string logSeqName = string.Empty;//log的Seq Name
            string cmd = string.Empty;//发送到设备执行的命令
            Helper commonHelper = new Helper();//common类对象
            ResultCommonModel result = new ResultCommonModel(false);//执行结果
            try
            {
                // Equipment mode is entered before the table lookup, so an empty MAC still leaves
                // this call made.
                commonHelper.EnterEquipmentMode(atsPlatInput,deviceCommunicationInput);
                //读取Mac Table
                macInTable = commonHelper.GetValueByKey(lst, "mac");
                if (string.IsNullOrEmpty(macInTable))
                {
                    atsPlatInput.SaveSubItem("Item", (int)LogResult.FAIL, "MAC地址为空。", "FAIL", 1);
                    return new ResultCommonModel(false, "", "MAC地址为空。");
                }
                // Each index counts the colons already added, so "001122aabbcc" becomes
                // "00:11:22:aa:bb:cc". A table value under 10 characters makes one of these Insert
                // calls throw, which ends in the catch block.
                macWrite = macInTable.Insert(2, ":");
                macWrite = macWrite.Insert(5, ":");
                macWrite = macWrite.Insert(8, ":");
                macWrite = macWrite.Insert(11, ":");
                macWrite = macWrite.Insert(14, ":");
                //设置Mac
                logSeqName = "MAC Set Test";
                cmd = string.Format("test ethernet set mac {0}\r", macWrite);
                matchRegexString = @"test\s*result\s*:\s*(\w+)";
                // The regex captures the word after "test result:", and "pass" is passed as the
                // value that word is expected to be.
                ResultCommonModel resultControllerShell = commonHelper.SendCmdAndMatch(atsPlatInput, deviceCommunicationInput.UUTCmdPort, cmd, logSeqName, 30, true, matchRegexString, "pass");
                if (!resultControllerShell.Result)
                {
                    atsPlatInput.SaveSubItem("Item", (int)LogResult.FAIL, resultControllerShell.Message, "FAIL",1);
                    return new ResultCommonModel(false, "", resultControllerShell.Message);
                }
                //匹配
                macRead = resultControllerShell.Data.ToString();
                matchRegexString = @"is\s*:\s*(\S[^\r]*)";
                // One MatchInfo serves both the set and the get responses.
                IMatchInfo matchInfo = new MatchInfo();
                ResultCommonModel resultMatch = matchInfo.MatchAndReturnOneResult(macRead, matchRegexString);
                // Only the success of this match matters, because its captured text is never used.
                if (!resultMatch.Result)
                {
                    atsPlatInput.SaveSubItem("Item", (int)LogResult.FAIL, resultMatch.Message, "FAIL", 1);
                    return new ResultCommonModel(false, "", resultMatch.Message);
                }
                atsPlatInput.SaveSubItem("Item", (int)LogResult.SUCCESS, "Write to UUT:" + macInTable.ToUpper(), "SUCCESS", 0);
                //读取Mac
                logSeqName = "MAC Get Test";
                cmd = "test ethernet get mac\r";
                matchRegexString = @"test\s*result\s*:\s*(\w+)";
                ResultCommonModel resultControllerShellGet = commonHelper.SendCmdAndMatch(atsPlatInput, deviceCommunicationInput.UUTCmdPort, cmd, logSeqName, 30, true, matchRegexString, "pass");
                if (!resultControllerShellGet.Result)
                {
                    atsPlatInput.SaveSubItem("Item", (int)LogResult.FAIL, resultControllerShellGet.Message, "FAIL", 1);
                    return new ResultCommonModel(false, "", resultControllerShellGet.Message);
                }
                //匹配
                macRead = resultControllerShellGet.Data.ToString().ToLower();
                matchRegexString = @"is\s*:\s*(\S[^\r]*)";
                ResultCommonModel resultMatchGet = matchInfo.MatchAndReturnOneResult(macRead, matchRegexString);
                if (!resultMatchGet.Result)
                {
                    atsPlatInput.SaveSubItem("Item", (int)LogResult.FAIL, resultMatchGet.Message, "FAIL", 1);
                    return new ResultCommonModel(false, "", resultMatchGet.Message);
                }
                // The MAC read back (colon form) must be the one written.
                string macGet = resultMatchGet.Data.ToString().Replace(":", "").Trim();
                // For example, a read-back of "00:11:22:aa:bb:cc" becomes "001122aabbcc" and
                // equals a table value of "001122AABBCC".
                if (!macGet.Equals(macInTable, StringComparison.OrdinalIgnoreCase))
                {
                    atsPlatInput.SaveSubItem("Read from UUT", (int)LogResult.FAIL, macGet.ToUpper(), "FAIL", 1);
                    // The address the device reported is returned as the data, so the caller can
                    // see the mismatching value.
                    return new ResultCommonModel(false, macGet, "MAC读写不一致。");
                }
                atsPlatInput.SaveSubItem("Read from UUT", (int)LogResult.SUCCESS, macInTable.ToUpper(), "SUCCESS", 0);
                return new ResultCommonModel(true);
            }
            catch (Exception ex)
            {
                atsPlatInput.SaveSubItem("Item", (int)LogResult.FAIL, "System Exception:" + ex.ToString(), "FAIL", 0);
                // Exceptions from the lookup, the Insert calls, null response data or the helper
                // calls are logged and turned into a failed result here.
                return new ResultCommonModel(ex);
            }
        }
    }
}
