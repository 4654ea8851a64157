using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace Torrolor.LANVATRA.Frame.PluginModels
{
    /// <summary>
    /// CommonInputWindowControlType
    /// </summary>
    public enum CommonInputWindowControlType
    {
        /// <summary>
        /// 输入框
        /// </summary>
        TextBox,

        /// <summary>
        /// 密码窗口
        /// </summary>
        PasswordBox,

        /// <summary>
        /// 复选框
        /// </summary>
        CheckBox,

        /// <summary>
        /// RadioButton
        /// </summary>
        RadioButton,

        /// <summary>
        /// 下拉框
        /// </summary>
        ComboBox,

        /// <summary>
        /// 选择文件
        /// </summary>
        SelectFile,

        /// <summary>
        /// 选择文件夹
        /// </summary>
        SelectFolder,

        /// <summary>
        /// 保存文件
        /// </summary>
        SaveFile,

        /// <summary>
        /// 文本框
        /// </summary>
        TextBlock,

        /// <summary>
        /// 选择文件路径
        /// </summary>
        SelectFilePath,

        /// <summary>
        /// 从列表选择
        /// </summary>
        SelectList,

        // 调用方的其它写法（别名）
        TEXTBOX = TextBox,
        Text = TextBox,
        String = TextBox,
        InputBox = TextBox,
        短文本框 = TextBox,
        Password = PasswordBox,
        PASSWORD = PasswordBox,
        InputBoxForPasswordBox = PasswordBox,
        CHECKBOX = CheckBox,
        Bool = CheckBox,
        COMBOBOXNOTEDITABLE = ComboBox,
        可编辑的下拉列表 = ComboBox,
        SELECTFILE = SelectFile,
        File = SelectFile,
        FilePath = SelectFile,
        FILEBROWSE = SelectFile,
        FilePathTextBox = SelectFile,
        FilePathSelect = SelectFile,
        SELECTFOLDER = SelectFolder,
        SelectDirPath = SelectFolder,
        FoldersTextBox = SelectFolder,
        SELECTLIST = SelectList,
        Label = TextBlock,
        XTextBlockButton = TextBlock
    };

    /// <summary>
    /// CommonInputWindowModel
    /// </summary>
    public class CommonInputWindowModel
    {
        #region Constructors

        /// <summary>
        /// CommonInputWindowModel
        /// </summary>
        public CommonInputWindowModel()
        {
        }

        /// <summary>
        /// CommonInputWindowModel
        /// </summary>
        /// <param name="key"></param>
        /// <param name="type"></param>
        /// <param name="defaultvalue"></param>
        /// <param name="RegexStr"></param>
        /// <param name="notnull"></param>
        public CommonInputWindowModel(string key, CommonInputWindowControlType type, string defaultvalue, string RegexStr,
                                      bool notnull)
        {
            // Text-style constructor for value, pattern and required flag. Values keeps its empty
            // list from the initializer. CharacterCasing stays Upper, so text input is upper-cased
            // unless a caller changes it.
            Key = key;
            DefaultValue = defaultvalue;
            this.RegexStr = RegexStr;
            NotNull = notnull;
            ControlType = type;
        }

        /// <summary>
        /// CommonInputWindowModel
        /// </summary>
        /// <param name="key"></param>
        /// <param name="type"></param>
        /// <param name="ischecked"></param>
        public CommonInputWindowModel(string key, CommonInputWindowControlType type, bool ischecked)
        {
            // Check-style constructor. DefaultValue and RegexStr stay null, NotNull stays false,
            // and Values keeps its empty list.
            Key = key;
            RegexStr = RegexStr;
            IsChecked = ischecked;
            ControlType = type;
        }

        /// <summary>
        /// CommonInputWindowModel
        /// </summary>
        /// <param name="key"></param>
        /// <param name="type"></param>
        /// <param name="defaultvalue"></param>
        /// <param name="values"></param>
        /// <param name="notnull"></param>
        public CommonInputWindowModel(string key, CommonInputWindowControlType type, string defaultvalue,
                                      List<string> values, bool notnull)
        {
            // List-style constructor for selectable values. The list reference is stored as given,
            // so the caller's later edits show here. Passing null replaces the empty default list,
            // so readers of Values must then handle null.
            Key = key;
            DefaultValue = defaultvalue;
            Values = values;
            NotNull = notnull;
            ControlType = type;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// ControlType
        /// </summary>
        public CommonInputWindowControlType ControlType { get; set; }

        /// <summary>
        /// DefaultValue
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// 正则表达式
        /// </summary>
        public string RegexStr { get; set; }

        /// <summary>
        /// 可选值列表
        /// </summary>
        public List<string> Values { get; set; } = new List<string>();

        /// <summary>
        /// 是否为必须输入项
        /// </summary>
        public bool NotNull { get; set; }

        /// <summary>
        /// 事件Filter
        /// </summary>
        public string Filter { get; set; } = string.Empty;

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 输入框框最大长度
        /// </summary>
        public string TextBoxMaxLenth { get; set; } = string.Empty;

        /// <summary>
        /// 字母大小写类型
        /// </summary>
        public CharacterCasing CharacterCasing { get; set; } = System.Windows.Controls.CharacterCasing.Upper;

        /// <summary>
        /// 是否显示Checkbox
        /// </summary>
        public Visibility EnableCheckBoxVisibility { get; set; } = Visibility.Hidden;

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnable { get; set; } = true;

        /// <summary>
        /// CheckBox表示
        /// </summary>
        public string CheckBoxRemark { get; set; } = string.Empty;

        /// <summary>
        /// Combobox组
        /// </summary>
        public string GroupKey { get; set; } = "Default";

        /// <summary>
        /// 是否选择属性
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// ColumnVisibility
        /// </summary>
        public Visibility ColumnVisibility { get; set; }

        /// <summary>
        /// TextBlockValue
        /// </summary>
        public string TextBlockValue { get; set; } = string.Empty;

        /// <summary>
        /// Model描述
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// SetName
        /// </summary>
        public string SetName { get; set; } = "Default";

        /// <summary>
        /// SetIndex
        /// </summary>
        public string SetIndex { get; set; } = "0";

        #endregion Properties
    }
}
