/*
 * Builds an input form at run time from a list of CommonInputWindowModel entries. InitSource adds
 * one grid row per entry, with a label, an input control bound to a CommonInputResult stored under
 * the entry's Key, an optional description and a status image bound to Result. Pressing Enter
 * checks only the current field and then moves focus on. Enter in the last field, or the OK
 * button, checks every field, runs the BeforeBtnOK hook and closes the dialog with DialogResult
 * true. After UseDefaultValueButton sets PrimaryKey, accepted results are stored through
 * LocalDataManager, and LoadDefaultValue copies stored values back by Key. Password boxes are
 * never bound, so their text is copied into the results before each check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.PluginControls
{
    /// <summary>
    /// CommonInputDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CommonInputDialog
    {
        /// <summary>
        /// The default title is read from a string resource once, when the type is first
        /// initialized; the constructors that take a title overwrite it for each instance.
        /// </summary>
        public static readonly DependencyProperty DialogTitleProperty =
            DependencyProperty.Register("DialogTitle", typeof(string), typeof(CommonInputDialog),
                new PropertyMetadata(ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.Tips")));

        /// <summary>
        /// The default main text is read from a resource once per type, like the title, and is
        /// replaced by the info argument of the constructors that take one.
        /// </summary>
        public static readonly DependencyProperty DialogMainInfoProperty =
            DependencyProperty.Register("DialogMainInfo", typeof(string), typeof(CommonInputDialog),
                new PropertyMetadata(
                    ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.PluginControls.CommonInputDialog.DefaultDialogMainInfo")));

        /// <summary>
        /// Collapsed by default; only UseDefaultValueButton switches it to Visible.
        /// </summary>
        public static readonly DependencyProperty DefaultValueButtonGridProperty =       
                    DependencyProperty.Register("DefaultValueButtonGrid", typeof(Visibility), typeof(CommonInputDialog),
                new PropertyMetadata(Visibility.Collapsed) );

        /// <summary>
        /// 用于检查输入值是否符合要求，当返回false时中断确认操作
        /// </summary>
        public Func<List<CommonInputResult>, bool> BeforeBtnOK;

        /// <summary>
        /// CommonInputResult集合.用于保存用户输入信息
        /// </summary>
        private Dictionary<string,CommonInputResult> CommonInputResults = new Dictionary<string,CommonInputResult>();

        /// <summary>
        /// 输入类型集合
        /// </summary>
        private List<CommonInputWindowModel> inputList = new List<CommonInputWindowModel>();        

        /// <summary>
        /// ComBoBox选中项改变事件
        /// </summary>
        public event EventHandler<GenericEventArgs<Tuple<string, string, List<CommonInputResult>>>> ComboBoxSelectedItemChanged;

        /// <summary>
        /// checkbox 点击后触发事件
        /// </summary>
        public event EventHandler<GenericEventArgs<Tuple<string, bool?, List<CommonInputResult>>>> CommonInputCheckBoxChecked;
        
        /// <summary>
        ///     所有用户输入信息.
        /// </summary>
        public List<CommonInputResult> ResultList => CommonInputResults.Values.ToList();

        /// <summary>
        /// Set only by UseDefaultValueButton. While it is null or empty, OK stores nothing, and
        /// LoadDefaultValue needs a non-blank key before it reads anything.
        /// </summary>
        public string PrimaryKey { get; private set; }

        public string DialogTitle
        {
            get { return (string)GetValue(DialogTitleProperty); }
            set { SetValue(DialogTitleProperty, value); }
        }

        public string DialogMainInfo
        {
            get { return (string)GetValue(DialogMainInfoProperty); }
            set { SetValue(DialogMainInfoProperty, value); }
        }

        public Visibility DefaultValueButtonGrid
        {
            get { return (Visibility)GetValue(DefaultValueButtonGridProperty); }
            set { SetValue(DefaultValueButtonGridProperty, value); }
        }


        /// <summary>
        /// Call this before InitSource(list, true) or LoadDefaultValue, because both read
        /// PrimaryKey to find the stored values.
        /// </summary>
        public void UseDefaultValueButton(string key)
        {
            DefaultValueButtonGrid = Visibility.Visible;
            PrimaryKey = key;
        }

        /// <summary>
        ///     用于保存控件名称，用于检查焦点后，将焦点设置在该控件
        /// </summary>
        private List<Control> listControlName = new List<Control>();

        /// <summary>
        /// 输入项名称，用作存储key
        /// </summary>
        private List<CommonInputWindowModel> inputControlNameList = new List<CommonInputWindowModel>();

        /// <summary>
        /// Table name passed to every LocalDataManager call; within it, each dialog's saved results
        /// are keyed by PrimaryKey.
        /// </summary>
        private string tableName = "CMGodData";

        /// <summary>
        /// One width shared by every input column and input control, so all fields line up at the
        /// same size.
        /// </summary>
        private int width = 200;

        /// <summary>
        /// CommonInputDialog
        /// </summary>
        public CommonInputDialog()
        {
            InitializeComponent();
            // With DataContext set to the dialog itself, XAML bindings to DialogTitle,
            // DialogMainInfo and DefaultValueButtonGrid resolve against these dependency
            // properties.
            DataContext = this;
            // Focus is set in Loaded, after the controls are part of the shown window. Rows that
            // InitSource adds after construction, but before the window loads, are still covered.
            Loaded += CommonInputDialog_Loaded;
        }

        /// <summary>
        /// CommonInputDialog 加载完成
        /// </summary>
        private void CommonInputDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // 默认将焦点设在第一个输入控件中
            if (listControlName.Count > 0)
            {
                // listControlName holds only focusable input controls, so a leading TextBlock row
                // is skipped and the first real field gets focus.
                listControlName[0].Focus();
            }
        }

        /// <summary>
        /// CommonInputDialog
        /// </summary>
        /// <param name="title">窗体标题</param>
        /// <param name="info">提示信息</param>
        public CommonInputDialog(string title, string info)
        {
            // This constructor builds no input rows; call InitSource afterwards, and before the
            // dialog loads if the first field should receive focus.
            InitializeComponent();
            DataContext = this;
            DialogTitle = title;
            DialogMainInfo = info;
            Loaded += CommonInputDialog_Loaded;
        }

        /// <summary>
        /// CommonInputDialog
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="info">提示信息</param>
        /// <param name="commonInput">输入信息组</param>
        public CommonInputDialog(string title, string info, List<CommonInputWindowModel> commonInput)
        {
            InitializeComponent();
            DataContext = this;
            DialogTitle = title;
            DialogMainInfo = info;
            // Defaults are not loaded here, because PrimaryKey can only be set after the
            // constructor returns. Call UseDefaultValueButton and then LoadDefaultValue to fill
            // stored values.
            InitSource(commonInput);
            Loaded += CommonInputDialog_Loaded;
        }

        /// <summary>
        /// 初始化输入控件
        /// </summary>
        /// <param name="commonInput">输入信息</param>
        /// <param name="loadDefalutValue"></param>
        public void InitSource(List<CommonInputWindowModel> commonInput, bool loadDefalutValue = false)
        {
            // btn_OK_Click validates exactly the entries held in inputList, using each entry's Key
            // to find its result.
            inputList = commonInput;
            foreach (var item in commonInput)
            {
                // Value starts as DefaultValue, so a NotNull field whose DefaultValue is null
                // fails until the user types something.
                var commonInputResult = new CommonInputResult
                {
                    ControlType = item.ControlType,
                    Key = item.Key,
                    Value = item.DefaultValue
                };

                // Items is never left null, so the ComboBox ItemsSource binding always gets a
                // collection, empty when no Values were given.
                if (item.Values != null)
                {
                    commonInputResult.Items = new ObservableCollection<string>(item.Values);
                }
                else
                {
                    commonInputResult.Items = new ObservableCollection<string>();
                }

                commonInputResult.IsEnable = item.IsEnable;
                commonInputResult.IsChecked = item.IsChecked;
                commonInputResult.GroupKey = item.GroupKey;
                commonInputResult.RegexStr = item.RegexStr;
                commonInputResult.NotNull = item.NotNull;
                commonInputResult.Description = item.Description;
                commonInputResult.ColumnVisibility = item.ColumnVisibility;
                commonInputResult.EnableCheckBoxVisibility = item.EnableCheckBoxVisibility;

                // A null Result means the field is not yet checked; validation sets true or false,
                // and ConvertBoolToResultImage turns that into the status image.
                commonInputResult.Result = null;
                commonInputResult.SetIndex = item.SetIndex;
                commonInputResult.SetName = item.SetName;
                // Dictionary.Add throws ArgumentException on a repeated key, so every Key must be
                // unique, also across repeated InitSource calls.
                CommonInputResults.Add(commonInputResult.Key, commonInputResult);

                // Each row is a three-column grid: the label, then a stack holding the input and
                // its description, then the status image.
                var sp = new Grid
                {
                    MinHeight = 50,
                };
                // SharedSizeGroup lets every row's label column take the width of the widest
                // label, never below 120, once an ancestor enables Grid.IsSharedSizeScope. The
                // inputs then start at the same position.
                sp.ColumnDefinitions.Add(new ColumnDefinition { MinWidth = 120, Width = new GridLength(1, GridUnitType.Auto), SharedSizeGroup = "SharedSizeGroupTextBlock" });
                sp.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                // Fixed 60-unit column reserved for the 30-unit status image.
                sp.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                // Setting DataContext on the row makes every relative binding inside it ("Value",
                // "Items", "IsChecked", "Result", "ColumnVisibility") resolve against this entry's
                // result.
                sp.DataContext = commonInputResult;


                var columnBinding = new Binding("ColumnVisibility");
                columnBinding.Mode = BindingMode.TwoWay;
                columnBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // The whole row's Visibility follows the result's ColumnVisibility, so changing
                // that property on a CommonInputResult, for example from an event handler, hides
                // or shows the row.
                sp.SetBinding(VisibilityProperty, columnBinding);

                // The label shows the raw Key, which also serves as the dictionary key for the
                // result.
                var tblk = new TextBlock
                {
                    Text = item.Key,
                    Margin = new Thickness(0, 5, 30, 0),
                    TextAlignment = TextAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Top
                };
                tblk.SetValue(Grid.ColumnProperty, 0);
                tblk.FontWeight = FontWeights.Bold;
                sp.Children.Add(tblk);

                var inputStackPanel = new StackPanel { Orientation = Orientation.Vertical, VerticalAlignment = VerticalAlignment.Top };

                inputStackPanel.SetValue(Grid.ColumnProperty, 1);
                inputStackPanel.Width = width;

                // 输入框
                switch (item.ControlType)
                {
                    case CommonInputWindowControlType.InputBox:
                        var tboxInput = new TextBox();
                        // UpdateSourceTrigger.PropertyChanged writes each keystroke into Value.
                        // Without it, TextBox pushes its text only on focus loss, and the Enter
                        // handler would check a stale Value.
                        var textBinding = new Binding("Value");
                        textBinding.Mode = BindingMode.TwoWay;
                        textBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                        tboxInput.SetBinding(TextBox.TextProperty, textBinding);
                        tboxInput.TextAlignment = TextAlignment.Left;
                        tboxInput.Width = width;
                        tboxInput.Height = 30;
                        
                        tboxInput.CharacterCasing = item.CharacterCasing;
                        tboxInput.IsReadOnly = item.IsReadOnly;
                        tboxInput.VerticalAlignment = VerticalAlignment.Top;
                        inputStackPanel.Children.Add(tboxInput);
                        // 绑定KeyDown事件，同时将控件保存在List中
                        tboxInput.KeyDown += KeyDown;
                        // listControlName and inputControlNameList must be appended together;
                        // KeyDown reads both at the same index.
                        listControlName.Add(tboxInput);
                        inputControlNameList.Add(item);
                        break;
                    case CommonInputWindowControlType.TextBlock:
                        var tblkTextBox = new TextBlock
                        {
                            Text = item.TextBlockValue,
                            Tag = item.Key,
                            TextAlignment = TextAlignment.Left,
                            Margin = new Thickness(0, 8, 0, 0),
                            VerticalAlignment = VerticalAlignment.Top,
                            Height = 30,
                            Width = width

                        };

                        inputStackPanel.Children.Add(tblkTextBox);
                        // A TextBlock row has no input control, so it goes into neither list;
                        // the two lists stay index for index.
                        break;

                    case CommonInputWindowControlType.InputBoxForPasswordBox:
                        // PasswordBox.Password cannot be bound, so the initial value is copied
                        // once. Tag keeps the result so btn_OK_Click can copy the typed password
                        // back into it.
                        var passwordBox = new PasswordBox
                        {
                            Password = commonInputResult.Value,
                            Width = width,
                            Height = 30,
                            Tag = commonInputResult,
                            Style = Resources["LoginPass"] as Style,
                        };

                        inputStackPanel.Children.Add(passwordBox);
                        passwordBox.KeyDown += KeyDown;
                        passwordBox.VerticalAlignment = VerticalAlignment.Top;
                        listControlName.Add(passwordBox);
                        inputControlNameList.Add(item);
                        break;
                    case CommonInputWindowControlType.SelectFilePath:
                        var selectFilePath = new SelectPathControl
                        {
                            Width = width,
                            SelectMode = SelectModeType.File
                        };
                        var selectFileBinding = new Binding("Value");
                        selectFileBinding.Mode = BindingMode.TwoWay;
                        // The entry's Filter is handed to the path control for its file choice.
                        selectFilePath.Filter = item.Filter;

                        selectFilePath.SetBinding(SelectPathControl.PathProperty, selectFileBinding);
                        // A read-only entry disables the whole picker, whereas a read-only
                        // InputBox stays enabled and focusable.
                        selectFilePath.IsEnabled = !item.IsReadOnly;
                        selectFilePath.VerticalAlignment = VerticalAlignment.Top;
                        inputStackPanel.Children.Add(selectFilePath);

                        selectFilePath.KeyDown += KeyDown;
                        listControlName.Add(selectFilePath);
                        inputControlNameList.Add(item);
                        break;
                    case CommonInputWindowControlType.SelectDirPath:
                        var selectDirPath = new SelectPathControl
                        {
                            SelectMode = SelectModeType.Directory,
                            Width = width
                        };

                        var selectDirBinding = new Binding("Value");
                        selectDirBinding.Mode = BindingMode.TwoWay;

                        // Same Value binding as the file picker, but directory mode sets no
                        // Filter.
                        selectDirPath.SetBinding(SelectPathControl.PathProperty, selectDirBinding);
                        selectDirPath.IsEnabled = !item.IsReadOnly;
                        inputStackPanel.Children.Add(selectDirPath);

                        selectDirPath.KeyDown += KeyDown;
                        selectDirPath.VerticalAlignment = VerticalAlignment.Top;
                        listControlName.Add(selectDirPath);
                        inputControlNameList.Add(item);
                        break;
                    // This control binds IsChecked rather than Value, so Value keeps DefaultValue,
                    // and a NotNull check on a CheckBox entry tests that value, not the tick
                    // state.
                    case CommonInputWindowControlType.CheckBox:
                        var checkBoxStackPanel = new StackPanel
                        {
                            Orientation = Orientation.Horizontal,
                            Width = width,
                            Height = 30
                        };
                        var checkBox = new CheckBox();
                        var checkBoxBinding = new Binding("IsChecked");
                        checkBoxBinding.Mode = BindingMode.TwoWay;
                        checkBoxBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                        checkBox.SetBinding(ToggleButton.IsCheckedProperty, checkBoxBinding);
                        // Tag carries the Key so the Checked handler can report which entry fired.
                        checkBox.Tag = item.Key;
                        // Only Checked is wired; clearing the box raises no
                        // CommonInputCheckBoxChecked.
                        checkBox.Checked += CommonInputCheckBox_Checked;
                        checkBoxStackPanel.Children.Add(checkBox);
                        var cboxTextBlock = new TextBlock
                        {
                            Margin = new Thickness(5, 0,0, 0),
                            Text = item.CheckBoxRemark
                        };
                        checkBoxStackPanel.Children.Add(cboxTextBlock);
                        inputStackPanel.Children.Add(checkBoxStackPanel);

                        // The CheckBox gets no KeyDown handler. Enter in the previous field can
                        // still move focus here, but Enter on the box does not advance.
                        listControlName.Add(checkBox);
                        inputControlNameList.Add(item);
                        break;
                    case CommonInputWindowControlType.SelectFile:
                        var selectFile = new SelectPathControl
                        {
                            SelectMode = SelectModeType.SingleFile,
                            Width = width,
                            Filter = item.Filter
                        };

                        var selectBinding = new Binding("Value");
                        selectBinding.Mode = BindingMode.TwoWay;

                        selectFile.SetBinding(SelectPathControl.PathProperty, selectBinding);
                        selectFile.IsEnabled = !item.IsReadOnly;

                        selectFile.VerticalAlignment = VerticalAlignment.Top;
                        inputStackPanel.Children.Add(selectFile);

                        selectFile.KeyDown += KeyDown;
                        listControlName.Add(selectFile);
                        inputControlNameList.Add(item);
                        break;
                    case CommonInputWindowControlType.SaveFile:
                        // 保存文件：路径可直接输入，也可用保存对话框选择（文件可以尚不存在）
                        var saveFilePanel = new DockPanel { Width = width, VerticalAlignment = VerticalAlignment.Top };
                        var saveFileButton = new Button { Content = "...", Width = 30, Height = 30, IsEnabled = !item.IsReadOnly };
                        DockPanel.SetDock(saveFileButton, Dock.Right);
                        var saveFileBox = new TextBox { Height = 30, TextAlignment = TextAlignment.Left, IsReadOnly = item.IsReadOnly };
                        saveFileBox.SetBinding(TextBox.TextProperty, new Binding("Value") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                        // The click handler captures this row's result and filter, so each row's
                        // "..." button writes into its own entry.
                        var saveFileResult = commonInputResult;
                        var saveFileFilter = item.Filter;
                        saveFileButton.Click += (s, args) =>
                        {
                            // The save dialog opens with the current Value as the proposed file
                            // name; a null Value becomes an empty name.
                            var saveFileDialog = new Microsoft.Win32.SaveFileDialog { Filter = saveFileFilter, FileName = saveFileResult.Value ?? string.Empty };
                            // ShowDialog returns true only when the user confirms. Cancelling
                            // leaves Value as it was; on confirm, the chosen path goes into Value,
                            // which the text box is bound to.
                            if (saveFileDialog.ShowDialog(this) == true)
                            {
                                saveFileResult.Value = saveFileDialog.FileName;
                            }
                        };
                        saveFilePanel.Children.Add(saveFileButton);
                        saveFilePanel.Children.Add(saveFileBox);
                        inputStackPanel.Children.Add(saveFilePanel);

                        // Enter handling sits on the text box, not the "..." button, so only the
                        // text box takes part in focus advance.
                        saveFileBox.KeyDown += KeyDown;
                        listControlName.Add(saveFileBox);
                        inputControlNameList.Add(item);
                        break;
                    case CommonInputWindowControlType.ComboBox:
                        var comboBox = new ComboBox
                        {
                            Width = width,
                            Height = 30
                        };
                        // The items are strings, so the selected value written into Value is the
                        // chosen string itself.
                        var comboBoxBinding = new Binding("Value");
                        comboBoxBinding.Mode = BindingMode.TwoWay;
                        // Items comes from the entry's Values (or an empty list), so changing the
                        // result's Items collection changes the choices.
                        var comboBoxItemBinding = new Binding("Items");
                        comboBoxItemBinding.Mode = BindingMode.TwoWay;

                        comboBox.Tag = item.Key;
                        comboBox.SetBinding(Selector.SelectedValueProperty, comboBoxBinding);
                        comboBox.SetBinding(ItemsControl.ItemsSourceProperty, comboBoxItemBinding);
                        // Selection changes are forwarded through ComboBoxSelectedItemChanged,
                        // which lets callers react to a choice, for instance by changing another
                        // row's Items or ColumnVisibility.
                        comboBox.SelectionChanged += ComboBox_SelectionChanged;
                        comboBox.VerticalAlignment = VerticalAlignment.Top;
                        comboBox.IsReadOnly = item.IsReadOnly;
                        inputStackPanel.Children.Add(comboBox);
                        comboBox.KeyDown += KeyDown;
                        listControlName.Add(comboBox);
                        inputControlNameList.Add(item);

                        break;
                }

                // 描述
                if (!string.IsNullOrWhiteSpace(item.Description))
                {
                    // The description sits under the input in the same stack and wraps within the
                    // shared width.
                    var descriptionTextBlock = new TextBlock
                    {
                        Text = item.Description,
                        TextAlignment = TextAlignment.Left,
                        Margin = new Thickness(0, 5, 0, 15),
                        TextWrapping = TextWrapping.Wrap
                    };
                    inputStackPanel.Children.Add(descriptionTextBlock);
                }  
                

                sp.Children.Add(inputStackPanel);

                // The status image fills column 2 and shows nothing meaningful until the first
                // check sets Result.
                var img = new Image { Width = 30, Height = 30 };
                var imgSoureBinding = new Binding("Result") { Path = new PropertyPath("Result"), Converter = new ConvertBoolToResultImage() };
                img.SetBinding(Image.SourceProperty, imgSoureBinding);
                img.SetValue(Grid.ColumnProperty, 2);
                sp.Children.Add(img);
                // Rows are appended to the XAML panel in list order, which is also the Enter-key
                // focus order.
                StackPanelParent.Children.Add(sp);
            }
            // Defaults load only after every row exists, so each stored value finds its result by
            // Key.
            if (loadDefalutValue)
                LoadDefaultValue();
        }

        /// <summary>
        /// 常规CheckBox选中事件
        /// </summary>
        private void CommonInputCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The handler passes the entry's Key (from Tag), the new IsChecked and a fresh
            // ResultList. That list is a new List on each call but holds the same
            // CommonInputResult objects.
            CommonInputCheckBoxChecked?.Invoke(this, new GenericEventArgs<Tuple<string, bool?, List<CommonInputResult>>>(new Tuple<string, bool?, List<CommonInputResult>>((sender as CheckBox).Tag.ToString(), (sender as CheckBox).IsChecked, ResultList)));
        }

        /// <summary>
        /// 常规ComboBox选中项更改
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            // A selection cleared to null raises nothing; only a real chosen item is reported, as
            // its string form.
            if (comboBox.SelectedItem != null)
            {
                ComboBoxSelectedItemChanged?.Invoke(this, new GenericEventArgs<Tuple<string, string, List<CommonInputResult>>>(
                    new Tuple<string, string, List<CommonInputResult>>(comboBox.Tag.ToString(), comboBox.SelectedItem.ToString(),
                        ResultList)));
            }
        }

        /// <summary>
        ///     描述:
        ///         处理回车键情况下的光标插入问题.处理检查控件中已输入信息是否符合要求
        /// </summary>
        private void KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return is handled; every other key reaches the control as usual.
            if (e.Key == Key.Return)
            {
                // The sender's position in listControlName picks the matching model in
                // inputControlNameList and the next control for focus.
                for (var i = 0; i < listControlName.Count; i++)
                {
                    if (listControlName[i] == sender)
                    {
                        var item = inputControlNameList[i];
                        bool isError=false;

                        for (var j = 0; j < inputList.Count; j++)
                        {
                            if (inputList[j].Key.Equals(listControlName[i].Name))
                                item = inputList[j];
                        }

                        var resultItem = CommonInputResults[item.Key];
                        // Password boxes are unbound, so the typed text is copied into Value
                        // before it is checked.
                        if (sender is PasswordBox pbox)
                        {
                            resultItem.Value = pbox.Password;
                        }
                        // Result is reset to true before the checks, so a field that now passes
                        // clears its earlier failure mark.
                        resultItem.Result = true;
                        if (item.NotNull && string.IsNullOrWhiteSpace(resultItem.Value))
                        {
                            resultItem.Result = false;
                            isError = true;
                        }

                        // The regex check applies only to text and password inputs. Regex.Match
                        // searches anywhere in the text, so the pattern \d+ accepts "ab12"; anchor
                        // it with ^ and $ to test the whole value. A null Value is matched as an
                        // empty string.
                        if (!string.IsNullOrWhiteSpace(item.RegexStr) &&
                            (item.ControlType == CommonInputWindowControlType.InputBox ||
                            item.ControlType == CommonInputWindowControlType.InputBoxForPasswordBox))
                        {
                            var reg = new System.Text.RegularExpressions.Regex(item.RegexStr);
                            if (!reg.Match(resultItem.Value ?? string.Empty).Success)
                            {
                                resultItem.Result = false;
                                isError = true;
                            }
                        }
                        if (isError)
                        {
                            // On failure, focus stays on this field and nothing advances, so the
                            // user corrects it in place.
                            listControlName[i].Focus();
                            return;
                        }
                        // Example with three inputs: Enter at index 0 focuses index 1, and Enter
                        // at index 2, the last one, runs the full OK check instead.
                        if (i + 1 < listControlName.Count)
                        {
                            listControlName[i + 1].Focus();
                        }
                        else
                        {
                            // btn_OK_Click does not read its sender, so null is passed.
                            btn_OK_Click(null, new RoutedEventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 点击【确认】按钮 . 用于检查已输入信息是否符合规格
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            bool hasError = false;
            // 遍历控件，获取密码框中的信息
            listControlName.ForEach(x =>
            {
                // Tag was set to this row's CommonInputResult when the box was created, so the
                // cast yields the right result.
                if (x is PasswordBox pBox)
                {
                    (x.Tag as CommonInputResult).Value = pBox.Password;
                }
            });

            // Every entry is checked with no early exit, so all rows get their status marks in a
            // single pass.
            inputList.ForEach(x =>
            {
                var item = CommonInputResults[x.Key];
                // The reset to true clears a failure mark left by an earlier check of this field.
                item.Result = true;
                if (x.NotNull && string.IsNullOrWhiteSpace(item.Value))
                {
                    item.Result = false;
                    hasError = true;
                }

                if (!string.IsNullOrWhiteSpace(x.RegexStr) &&
                    (x.ControlType == CommonInputWindowControlType.InputBox ||
                    x.ControlType == CommonInputWindowControlType.InputBoxForPasswordBox))
                {
                    var reg = new System.Text.RegularExpressions.Regex(x.RegexStr);
                    if (!reg.Match(item.Value ?? string.Empty).Success)
                    {
                        item.Result = false;
                        hasError = true;
                    }
                }
            });

            // 如果输入有误则不继续关闭
            if (hasError)
            {
                // Any failed field keeps the dialog open; the status images show which fields
                // failed.
                return;
            }

            // 确认前检测
            if (BeforeBtnOK != null)
            {
                // The caller's hook runs only after the built-in checks pass; returning false
                // keeps the dialog open and leaves the Result marks as they are.
                if (!BeforeBtnOK.Invoke(ResultList))
                {
                    return;
                }
            }

            if (!string.IsNullOrEmpty(PrimaryKey))
            {
                // The whole ResultList, including every field's Value, is stored under PrimaryKey,
                // replacing what LoadDefaultValue will read next time.
                LocalDataManager.StoreData(tableName, PrimaryKey, ResultList);
            }              

            // Setting DialogResult closes a dialog shown with ShowDialog, and that call then
            // returns true.
            DialogResult = true;
        }

        /// <summary>
        /// 点击【取消】按钮 .
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog with false; nothing is validated or stored.
            DialogResult = false;
        }

        private void DefaultValueBtn_Click(object sender, RoutedEventArgs e)
        {
            // Stored values overwrite whatever the user has typed in the matching fields.
            LoadDefaultValue();
        }


        public void LoadDefaultValue()
        {
            // The stored data is fetched only when a non-blank key exists and CheckLocalData finds
            // data for it.
            if (!string.IsNullOrWhiteSpace(PrimaryKey) && LocalDataManager.CheckLocalData(tableName, PrimaryKey))
            {
                var localData = LocalDataManager.FetchData<List<CommonInputResult>>(tableName, PrimaryKey);
                // Only Value is copied, and matching is by Key; the first stored match wins.
                // Fields with no stored counterpart keep their current value.
                foreach (var item in ResultList)
                {
                    var searchItem = localData.Where(x => x.Key.Equals(item.Key)).FirstOrDefault();
                    if (searchItem != null)
                        item.Value = searchItem.Value;
                }
            }

        }
    }
}
