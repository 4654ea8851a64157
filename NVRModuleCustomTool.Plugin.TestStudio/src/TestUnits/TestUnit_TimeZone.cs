/*
 * Test unit that sends the time-zone package Temp\TimeZoneFile.zip under UserDataPath to the
 * board. It uses the same CustomizeCfg call as TestUnit_Custom, passing the board's full barcode.
 * A failed call becomes a FAIL sub-item with the device message. Success records a Normal sub-item
 * whose text names the time zone.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using System.Windows;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio.TestUnits
{
    public class TestUnit_TimeZone : TestUnit
    {
        public TestUnit_TimeZone()
            : base()
        {
        }

        #region 重写基类的成员
        public override BaseTestUnit Clone()
        {
            return new TestUnit_TimeZone();
        }
        public override string TestName
        {
            get { return "时区设置"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_TimeZone"; }
        }
        #endregion

        #region 执行函数
        protected override bool TestFunc()
        {
            UUTBoard testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            try
            {
                string filepath = PathConstants.UserDataPath + @"Temp\TimeZoneFile.zip";
                NVRLapiHelper uniTest = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                var result =  uniTest.CustomizeCfg(filepath, testBoard.FullBarcode);
                if (!result.Result)
                {
                    SaveSubItem(TestName, (int)ResultType.Error, result.Message, SubItemTestResult.FAIL);
                    return false;
                }
                // The label comes from GlobalInstance.SoftWareType alone and is not read back from
                // the device. An exact, case-sensitive match on "国内版本" gives "GMT+8" and any other
                // value gives "GMT+0"; a null SoftWareType throws into the catch below.
                var timeZoneType = GlobalInstance.SoftWareType.Equals("国内版本") ? "GMT+8" : "GMT+0";
                SaveSubItem(TestName, (int)ResultType.Normal, timeZoneType);
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are shown in red and saved with the full exception text; the unit
                // returns false instead of rethrowing.
                this.PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(TestName, (int)ResultType.Error, "System Exception:" + ex.ToString(), SubItemTestResult.FAIL);
                return false;
            }
        }
        #endregion
    }
}
