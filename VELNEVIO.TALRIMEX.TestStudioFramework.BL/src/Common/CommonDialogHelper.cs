/*
 * Shows modal input dialogs and hands what the user entered back to callers as tuples. Each method
 * builds a new CommonInputDialog and describes its fields as a list of CommonInputWindowModel
 * entries. It passes that list to InitSource, calls ShowDialog, and reads each field back from
 * ResultList by the same label text used to build it; IpInputDialog does this reading inside its
 * BeforeBtnOK callback instead. The first tuple item says whether the dialog was confirmed, and on
 * cancel the other items are null, empty or false depending on the method. None of these methods
 * stores anything in fields, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using System.Windows.Controls;
using Torrolor.LANVATRA.DeviceCommunication.API;
using System.IO.Ports;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// The helper declares no fields of its own. Every method here is self-contained and returns a
    /// Tuple whose first item is the confirm flag.
    /// </summary>
    public class CommonDialogHelper : Torrolor.LANVATRA.Frame.Utility.Singleton<CommonDialogHelper>
    {
        /// <summary>
        /// 获取原型名称
        /// </summary>
        /// <param name="deviceList"></param>
        /// <param name="title"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public Tuple<bool, string> PrototypeNameInputDialog(List<string> deviceList, string title = "", string info = "")
        {
            // deviceList becomes the fixed choices of a non-editable combo box whose starting
            // value is empty. The chosen entry is later read back as the file name.
            CommonInputDialog commonInputDialog = new CommonInputDialog(title, info);
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("方案名称", Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowControlType.COMBOBOXNOTEDITABLE,String.Empty,deviceList,true),
            };
            commonInputDialog.InitSource(windowModelList);
            // ShowDialog returns bool?, so both false and null count as cancel and produce (false,
            // null).
            if (commonInputDialog.ShowDialog() == true)
            {
                // The chosen entry is trimmed, upper-cased and given the .utd extension, so " demo
                // " becomes "DEMO.utd". The lookup key must stay identical to the "方案名称" label
                // passed to the field model above.
                string jsonName = commonInputDialog.ResultList.Where(x => x.Key.Equals("方案名称")).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                return new Tuple<bool, string>(true, jsonName);
            }

            return new Tuple<bool, string>(false, null);
        }


        /// <summary>
        /// 方案另存为弹框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> SaveAsNameInputDialog()
        {
            CommonInputDialog commonInputDialog = new CommonInputDialog("另存为", "方案名称输入");
            // The pattern passed with the text field allows 1 to 120 characters, none of which may
            // be \ / : * ? " < > |, the characters Windows rejects in file names.
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("方案名称", CommonInputWindowControlType.TEXTBOX,String.Empty,"^[^\\\\/:\\*\\?\"<>|]{1,120}$",true),
            };
            commonInputDialog.InitSource(windowModelList);
            if (commonInputDialog.ShowDialog() == true)
            {
                string jsonName = string.Empty;
                // As in PrototypeNameInputDialog, the entry "plan a" comes back as "PLAN A.utd".
                jsonName = commonInputDialog.ResultList.Where(x => x.Key.Equals("方案名称")).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                return new Tuple<bool, string>(true, jsonName);
            }

            return new Tuple<bool, string>(false, null);
        }
        
       
       /// <summary>
       /// 授权服务器信息填写输入框
       /// </summary>
       /// <returns></returns>
        public Tuple<bool, string, string, string> ServerLoginInputDialog(string port, string username, string password)
        {
            CommonInputDialog commonInputDialog = new CommonInputDialog("", "请输入授权服务器配置信息");

            // port, username and password prefill the three fields, and CharacterCasing.Normal
            // keeps text as typed. The address pattern needs at least one non-whitespace
            // character. The user name and password patterns need one or more word characters
            // (letters, digits, underscore).
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("网址", CommonInputWindowControlType.TEXTBOX,port,"^\\S{1,}$" ,true){CharacterCasing= CharacterCasing.Normal},
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("用户名", CommonInputWindowControlType.TEXTBOX,username,"^\\w{1,}$",true){CharacterCasing= CharacterCasing.Normal },
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("密码", CommonInputWindowControlType.PASSWORD,password,"^\\w{1,}$",true){CharacterCasing= CharacterCasing.Normal },
            };
            commonInputDialog.InitSource(windowModelList);
            if (commonInputDialog.ShowDialog() == true)
            {
                string info1 = string.Empty;
                string info2 = string.Empty;
                string info3 = string.Empty;

                // These values are trimmed but not upper-cased, so case-sensitive addresses and
                // credentials come back exactly as entered.
                info1 = commonInputDialog.ResultList.Where(x => x.Key.Equals("网址")).FirstOrDefault().Value.Trim();
                info2 = commonInputDialog.ResultList.Where(x => x.Key.Equals("用户名")).FirstOrDefault().Value.Trim();
                info3 = commonInputDialog.ResultList.Where(x => x.Key.Equals("密码")).FirstOrDefault().Value.Trim();

                return new Tuple<bool, string, string, string>(true, info1, info2, info3);
            }

            return new Tuple<bool, string, string, string>(false, null, null, null);
        }

        /// <summary>
        /// 测试任务信息录入
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string, string,string> TaskInputDialog(string id)
        {
            string info1 = string.Empty;
            string info2 = string.Empty;
            string info3 = string.Empty;

            // The key given to UseDefaultValueButton is "TaskInputDialog_" plus id, so each id
            // gets its own key string; id "A1" gives "TaskInputDialog_A1".
            CommonInputDialog commonInputDialog = new CommonInputDialog();
            commonInputDialog.UseDefaultValueButton("TaskInputDialog_" + id);

            // The two non-editable combo boxes offer fixed choices and start on "功能测试" and "正常生产".
            // The work-order text field's pattern needs one or more word characters.
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("工单号", CommonInputWindowControlType.TEXTBOX,String.Empty,"^\\w{1,}$",true),
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("测试内容", CommonInputWindowControlType.COMBOBOXNOTEDITABLE,"功能测试", new List<string>(){"功能测试","软件升级"},true),
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("测试模式", CommonInputWindowControlType.COMBOBOXNOTEDITABLE,"正常生产", new List<string>(){"正常生产","逆向维修"},true),
            };

            commonInputDialog.InitSource(windowModelList,true);
            if (commonInputDialog.ShowDialog() == true)
            {
                // Only the work-order number is trimmed and upper-cased, so "ab12 " becomes
                // "AB12". The two combo values are returned as the exact option strings.
                info1 = commonInputDialog.ResultList.Where(x => x.Key.Equals("工单号")).FirstOrDefault().Value.Trim().ToUpper();
                info2 = commonInputDialog.ResultList.Where(x => x.Key.Equals("测试内容")).FirstOrDefault().Value;
                info3 = commonInputDialog.ResultList.Where(x => x.Key.Equals("测试模式")).FirstOrDefault().Value;
               
                return new Tuple<bool,string,string, string>(true, info1, info2, info3);
            }
            // Unlike the other methods, cancel here yields empty strings rather than nulls, so
            // callers can test the strings without a null check.
            return new Tuple<bool, string, string,string>(false, string.Empty, string.Empty, string.Empty);
        }


        /// <summary>
        /// 获取软件路径
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> SoftWarePathSelectDialog4Test()
        {
            string filePath = string.Empty;
            // A single file-browse field with no file filter and an empty pattern.
            CommonInputDialog commonInputDialog = new CommonInputDialog("", "请选择软件路径");
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("软件路径", CommonInputWindowControlType.FILEBROWSE,String.Empty,String.Empty,true),
            };
            commonInputDialog.InitSource(windowModelList);
            if (commonInputDialog.ShowDialog() == true)
            {
                // The selected path is upper-cased as well as trimmed, so "C:\tools\app.exe"
                // becomes "C:\TOOLS\APP.EXE". The zip variant below keeps the original case.
                filePath = commonInputDialog.ResultList.Where(x => x.Key.Equals("软件路径")).FirstOrDefault().Value.Trim().ToUpper();
                return new Tuple<bool, string>(true, filePath);
            }

            return new Tuple<bool, string>(false, null);
        }

        /// <summary>
        /// 获取软件压缩包路径(升级)
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string,bool,bool> SoftWarePathSelectDialog()
        {
            string filePath = string.Empty;
            // Both flags start false and stay false on cancel.
            bool isUpdatubootChecked = false;
            bool isCheckVersionChecked = false;
            CommonInputDialog commonInputDialog = new CommonInputDialog("请选择升级软件","请选择升级软件压缩包文件");
            // The two checkbox entries start unchecked and carry a remark text. Their state is
            // read back through IsChecked rather than Value.
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("压缩包路径", CommonInputWindowControlType.FILEBROWSE,String.Empty,String.Empty,true),
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("升级uboot", CommonInputWindowControlType.CHECKBOX,false){ CheckBoxRemark= "选择是否升级uboot"},
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("校验软件版本", CommonInputWindowControlType.CHECKBOX,false){ CheckBoxRemark= "当版本一致时将跳过升级"},
            };

            // The filter is attached by index, so the archive path field must stay first in the
            // list. It uses the usual "description|pattern" form, which limits browsing to .zip
            // files.
            windowModelList[0].Filter = "zip文件|*.zip";
            commonInputDialog.InitSource(windowModelList);
            if (commonInputDialog.ShowDialog() == true)
            {
                // The archive path is trimmed but keeps its case.
                filePath = commonInputDialog.ResultList.Where(x => x.Key.Equals("压缩包路径")).FirstOrDefault().Value.Trim();
                isUpdatubootChecked = commonInputDialog.ResultList.Where(x => x.Key.Equals("升级uboot")).FirstOrDefault().IsChecked;
                isCheckVersionChecked= commonInputDialog.ResultList.Where(x => x.Key.Equals("校验软件版本")).FirstOrDefault().IsChecked;

                return new Tuple<bool, string,bool, bool>(true, filePath, isUpdatubootChecked, isCheckVersionChecked);
            }
            return new Tuple<bool, string,bool,bool>(false, null,false,false);
        }

        /// <summary>
        /// 获取软件版本
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> SoftwareVersionInputDialog(string version = null)
        {
            // Any exception while building or showing the dialog is caught and turned into (false,
            // ex.ToString()). A false first item therefore means either cancel, with a null second
            // item, or failure, with the exception text as the second item.
            try
            {
                string deviceName = string.Empty;

                CommonInputDialog commonInputDialog = new CommonInputDialog("请输入软件版本号", "请输入软件版本号");
                List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
                {
                     new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("软件版本号", CommonInputWindowControlType.TEXTBOX,version,String.Empty,true),
                };
                commonInputDialog.InitSource(windowModelList);
                if (commonInputDialog.ShowDialog() == true)
                {
                    // The result is trimmed and upper-cased, so "v1.2a" becomes "V1.2A".
                    deviceName = commonInputDialog.ResultList.Where(x => x.Key.Equals("软件版本号")).FirstOrDefault().Value.Trim().ToUpper();

                    return new Tuple<bool, string>(true, deviceName);
                }
                return new Tuple<bool, string>(false, null);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        
        /// <summary>
        /// 串口选择弹框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string, string> ComInputDialog(string id)
        {
            // SerialPort.GetPortNames lists the serial port names present on the machine, such as
            // "COM3". An empty array leaves the combo box with no choices.
            List<string> ports = new List<string>();
            foreach (string portName in SerialPort.GetPortNames())
            {
                ports.Add(portName);
            }

            CommonInputDialog commonInputDialog = new CommonInputDialog("", "请选择串口号");
            // The key here is "ComInputDialog_" plus id, separate from the TaskInputDialog keys.
            commonInputDialog.UseDefaultValueButton("ComInputDialog_" + id);
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                 new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("串口号", CommonInputWindowControlType.COMBOBOXNOTEDITABLE,String.Empty, ports, true),
            };
            commonInputDialog.InitSource(windowModelList,true);
            if (commonInputDialog.ShowDialog() == true)
            {
                string port = commonInputDialog.ResultList.Where(x => x.Key.Equals("串口号")).FirstOrDefault().Value;

                // The third item is always null; only the chosen port name is returned, unchanged.
                return new Tuple<bool, string,string>(true, port, null);
            }
            return new Tuple<bool, string, string>(false, null, null);
        }

        /// <summary>
        /// 服务器信息录入
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> ServerInfoInputDialog(string port)
        {
            // A single address field is prefilled from port and uses the same pattern and casing
            // as the address in ServerLoginInputDialog.
            CommonInputDialog commonInputDialog = new CommonInputDialog("", "请输入服务器配置信息");

            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("网址", CommonInputWindowControlType.TEXTBOX,port,"^\\S{1,}$" ,true){CharacterCasing= CharacterCasing.Normal},
            };
            commonInputDialog.InitSource(windowModelList);
            if (commonInputDialog.ShowDialog() == true)
            {
                string info1 = string.Empty;
    
                // The address is trimmed only, keeping its case.
                info1 = commonInputDialog.ResultList.Where(x => x.Key.Equals("网址")).FirstOrDefault().Value.Trim();

                return new Tuple<bool, string>(true, info1);
            }

            return new Tuple<bool, string>(false, null);
        }

        /// <summary>
        /// 设备IP录入
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> IpInputDialog()
        {
            string deviceIp = string.Empty;

            string devicemodel = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
            CommonInputDialog commonInputDialog = new CommonInputDialog("提示", "请输入设备IP地址");
            // This key has no id suffix, so every call shares the one key "IpInputDialog".
            commonInputDialog.UseDefaultValueButton("IpInputDialog");
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> windowModelList = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                 new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel("设备IP", CommonInputWindowControlType.TEXTBOX,"192.168.1.13",devicemodel,true),
            };

            // The callback writes the trimmed, upper-cased entry into the captured local deviceIp
            // and returns true. deviceIp is what the method returns after ShowDialog, so a
            // confirmed dialog whose callback never ran yields an empty string.
            commonInputDialog.BeforeBtnOK = (List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputResult> input) =>
            {
                deviceIp = commonInputDialog.ResultList.Where(x => x.Key.Equals("设备IP")).FirstOrDefault().Value.Trim().ToUpper();
                return true;
            };
            // The callback is assigned before InitSource and ShowDialog, so it is already attached
            // when the dialog opens.
            commonInputDialog.InitSource(windowModelList, true);
            if (commonInputDialog.ShowDialog() == true)
            {
                return new Tuple<bool, string>(true, deviceIp);
            }
            return new Tuple<bool, string>(false, null);
        }
    }
}
