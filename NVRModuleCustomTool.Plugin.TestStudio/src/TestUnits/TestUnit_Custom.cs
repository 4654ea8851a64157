/*
 * Test unit that pushes a customization package to the board under test. It builds an
 * NVRLapiHelper from the board's IP and the global username and password. It sends
 * Temp\CustomFile.zip under UserDataPath, together with the board's full barcode, through
 * CustomizeCfg. It records one sub-item: Normal on success, or FAIL with the device message
 * otherwise.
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
    public class TestUnit_Custom : TestUnit
    {
        public TestUnit_Custom()
            : base()
        {
        }

        #region 重写基类的成员
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Custom();
        }
        public override string TestName
        {
            get { return "定制文件导入"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_Custom"; }
        }
        #endregion

        #region 执行函数
        protected override bool TestFunc()
        {
            UUTBoard testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            try
            {
                // This is plain string concatenation, so UserDataPath must end with a path
                // separator for the file to resolve inside its Temp folder.
                string filepath = PathConstants.UserDataPath + @"Temp\CustomFile.zip";
                NVRLapiHelper uniTest = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                var result =  uniTest.CustomizeCfg(filepath, testBoard.FullBarcode);
                if (!result.Result)
                {
                    SaveSubItem(TestName, (int)ResultType.Error, result.Message, SubItemTestResult.FAIL);
                    return false;
                }
                SaveSubItem(TestName, (int)ResultType.Normal, "");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the calls above is written in red to the system output and
                // saved with the full exception text; the unit returns false instead of
                // rethrowing.
                this.PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(TestName, (int)ResultType.Error, "System Exception:" + ex.ToString(), SubItemTestResult.FAIL);
                return false;
            }
        }
        #endregion
    }
}
