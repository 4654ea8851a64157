/*
 * Wraps a five-argument save delegate so test code can record sub-item outcomes without repeating
 * its fixed arguments. Each call passes an item name, falling back to the constructor's test name
 * when none is given. It also passes 1 for errors and comparisons or 0 for info, the text, a
 * label, and a final 0. The delegate's bool result is ignored.
 */
using System;
using System.Collections.Generic;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class SaveHelper
    {
        private Func<string, int, string, string, int, bool> _saveSubItem;
        private string _testName = string.Empty;

        public SaveHelper(Func<string, int, string, string, int, bool> saveSubItem, string testName)
        {
            _saveSubItem = saveSubItem;
            _testName = testName;
        }


        /// <summary>
        /// A null errorInfo is saved as an empty string.
        /// </summary>
        public void SaveError(string errorInfo, string itemName = null)
        {
            if (itemName == null)
            {
                _saveSubItem.Invoke(_testName, 1, errorInfo ?? "", "失败", 0);
            }
            else
            {
                _saveSubItem.Invoke(itemName, 1, errorInfo ?? "", "失败", 0);
            }
        }

        /// <summary>
        /// A null or empty list saves nothing; otherwise there is one delegate call per entry,
        /// labelled "Fail" rather than the single-string overload's label.
        /// </summary>
        public void SaveError(List<string> errorInfoList, string itemName = null)
        {
            if(errorInfoList == null || errorInfoList.Count == 0)
            {
                return;
            }

            if (itemName == null)
            {
                foreach (var item in errorInfoList)
                {
                    _saveSubItem.Invoke(_testName, 1, item ?? "", "Fail", 0);
                }
            }
            else
            {
                foreach (var item in errorInfoList)
                {
                    _saveSubItem.Invoke(itemName, 1, item ?? "", "Fail", 0);
                }
            }
        }

        /// <summary>
        /// Writes two rows under the test name, the expected value first and then the value read
        /// from the device, each prefixed with itemNameForSave and a colon.
        /// </summary>
        public void SaveCompare(string itemNameForSave, string expectValue, string readValue)
        {
            _saveSubItem.Invoke(_testName, 1, itemNameForSave + ":" + expectValue ?? "", "期望值", 0);
            _saveSubItem.Invoke(_testName, 1, itemNameForSave + ":" + readValue ?? "" , "设备读取值", 0);
        }

        /// <summary>
        /// Uses 0 as the flag, unlike the error and comparison methods, which pass 1.
        /// </summary>
        public void SaveInfo(string info, string itemName = null)
        {
            if (itemName == null)
            {
                _saveSubItem.Invoke(_testName, 0, info ?? "", "成功", 0);
            }
            else
            {
                _saveSubItem.Invoke(itemName, 0, info ?? "", "成功", 0);
            }
        }
    }
}
