/*
 * Builds a vertical form of labelled input rows from a list of CommonInputWindowModel entries and
 * validates what the user enters. InitSource copies each model into a CommonInputResult stored by
 * Key, then adds a grid row whose controls bind to that result, so edits flow into the result
 * objects. Each row's enable check box is appended to listControlName, followed by the row's input
 * control when its type has one. Pressing Enter in a field validates that one field and moves
 * focus on, or runs Check after the last field. Check validates every enabled row, sets each row's
 * Result for a converter-bound image, and then asks the optional BeforeBtnOK hook.
 */
namespace Torrolor.LANVATRA.Frame.PluginControls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Torrolor.LANVATRA.Frame.Models;
    using Torrolor.LANVATRA.Frame.PluginModels;
    using Torrolor.LANVATRA.Frame.UserControls;
    using Torrolor.LANVATRA.Frame.Utility;

    /// <summary>
    /// CommonInputGrid.xaml 的交互逻辑
    /// </summary>
    public partial class CommonInputGrid : UserControl
    {
        /// <summary>
        /// OK按钮调用方法之前检查方法
        /// </summary>
        public Func<List<CommonInputResult>, bool> BeforeBtnOK;

        /// <summary>
        /// 输入结果字典集合
        /// </summary>
        private Dictionary<string, CommonInputResult> CommonInputResults = new Dictionary<string, CommonInputResult>();

        /// <summary>
        /// 输入窗体类
        /// </summary>
        private List<CommonInputWindowModel> inputList = new List<CommonInputWindowModel>();

        /// <summary>
        /// 输入控件名
        /// </summary>
        private List<Control> listControlName = new List<Control>();

        /// <summary>
        /// 输入控件名不包含控件名
        /// </summary>
        private List<CommonInputWindowModel> inputControlNameList = new List<CommonInputWindowModel>();

        /// <summary>
        /// 添加config控件宽度
        /// </summary>
        private int width = 300;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonInputGrid" /> class.
        /// </summary>
        public CommonInputGrid()
        {
            this.InitializeComponent();
            // Points the control's own bindings at itself; each row grid built by InitSource sets
            // its own DataContext to its result, so row controls bind to that result instead.
            this.DataContext = this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonInputGrid" /> class.
        /// </summary>
        /// <param name="title">窗口标题</param>
        /// <param name="info">窗口说明</param>
        public CommonInputGrid(string title, string info)
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonInputGrid" /> class.
        /// </summary>
        /// <param name="title">窗口标题</param>
        /// <param name="info">窗口说明</param>
        /// <param name="commonInput">输入窗体对象</param>
        public CommonInputGrid(string title, string info, List<CommonInputWindowModel> commonInput)
        {
            this.InitializeComponent();
            this.DataContext = this;
            // Rows are built at once here; with the other constructors the grid stays empty until
            // InitSource is called.
            this.InitSource(commonInput);
        }

        /// <summary>
        /// 初始化数据源
        /// </summary>
        /// <param name="commonInput">输入窗体对象</param>
        public void InitSource(List<CommonInputWindowModel> commonInput)
        {
            // Check walks this list, so it must hold the models the rows were built from; calling
            // InitSource again replaces it while rows, controls and results from the earlier call
            // remain.
            this.inputList = commonInput;
            foreach (var common in commonInput)
            {
                // Each model is copied into a result object, and the row's controls bind to this
                // copy, so editing changes the result, not the caller's model.
                CommonInputResult result = new CommonInputResult()
                {
                    ControlType = common.ControlType,
                    Key = common.Key,
                    Value = common.DefaultValue
                };
                // A null Values list gets an empty collection, so a ComboBox row never has a null
                // ItemsSource.
                if (common.Values != null)
                {
                    result.Items = new ObservableCollection<string>(common.Values);
                }
                else
                {
                    result.Items = new ObservableCollection<string>();
                }

                result.IsEnable = common.IsEnable;
                result.IsChecked = common.IsChecked;
                result.GroupKey = common.GroupKey;
                result.RegexStr = common.RegexStr;
                result.IsReadOnly = common.IsReadOnly;
                result.NotNull = common.NotNull;
                result.Description = common.Description;
                result.ColumnVisibility = common.ColumnVisibility;//显示列的可见性
                result.EnableCheckBoxVisibility = common.EnableCheckBoxVisibility;//enable控制按钮
                // Result stays null until KeyDown or Check validates the field; the row's image
                // converter receives that null.
                result.Result = null;
                result.SetIndex = common.SetIndex;
                result.SetName = common.SetName;

                // Key is the lookup used by KeyDown and Check; a Key already present makes
                // Dictionary.Add throw an ArgumentException, so keys must be unique across calls.
                this.CommonInputResults.Add(result.Key, result);

                // Each row is a four-column grid: bold label, enable check box, the input panel of
                // the set width, and a 60-pixel column for the result image.
                Grid thisGrid = new Grid()
                {
                    MinHeight = 50
                };
                // The label column joins SharedSizeGroupTextBlock, so when an ancestor sets
                // Grid.IsSharedSizeScope every row's label gets one common width and the inputs
                // line up; it never shrinks below 120.
                thisGrid.ColumnDefinitions.Add(new ColumnDefinition() { MinWidth = 120, Width = new GridLength(1, GridUnitType.Auto), SharedSizeGroup = "SharedSizeGroupTextBlock" });
                thisGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                thisGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                thisGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(60) });
                // With the result as DataContext, every relative binding below, such as Value,
                // IsEnable and Description, resolves against this row's result.
                thisGrid.DataContext = result;

                //绑定最外层的Grid的隐藏
                Binding gridVisibilityBinding = new Binding("ColumnVisibility") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                // Visibility from ColumnVisibility applies to the whole grid, label and image
                // included.
                thisGrid.SetBinding(Grid.VisibilityProperty, gridVisibilityBinding);

                TextBlock textBlock = new TextBlock();
                string strValueInfomation = string.Empty;

                // SetIndex must not be null, since Equals is called on it. "1" prefixes the label
                // with " -" and "2" with " --", so key Port with SetIndex "2" shows " --Port"; any
                // other value leaves the key bare.
                if (common.SetIndex.Equals("1")) strValueInfomation = " -";
                else if (common.SetIndex.Equals("2")) strValueInfomation = " --";

                textBlock.Text = strValueInfomation + common.Key;
                textBlock.Margin = new Thickness(0, 8, 30, 0);
                textBlock.TextAlignment = TextAlignment.Left;
                textBlock.SetValue(Grid.ColumnProperty, 0);
                textBlock.FontWeight = FontWeights.Bold;
                textBlock.VerticalAlignment = VerticalAlignment.Top;
                thisGrid.Children.Add(textBlock);

                //enable按钮
                CheckBox EnableCheckbox = new CheckBox() { Margin = new Thickness(0, 2, 10, 0) };
                // IsChecked is bound two-way to IsEnable, so clearing this box turns off the input
                // through its IsEnable binding and makes Check skip the row.
                Binding enableBinding = new Binding("IsEnable") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                Binding checkboxVisibilityBinding = new Binding("EnableCheckBoxVisibility") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                Binding checkboxIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new ConvertInvertBool() };
                EnableCheckbox.SetBinding(CheckBox.VisibilityProperty, checkboxVisibilityBinding);
                EnableCheckbox.SetBinding(CheckBox.IsCheckedProperty, enableBinding);
                // Whether the user can toggle this box follows IsReadOnly passed through
                // ConvertInvertBool.
                EnableCheckbox.SetBinding(CheckBox.IsEnabledProperty, checkboxIsReadOnlyBinding);
                EnableCheckbox.Visibility = common.EnableCheckBoxVisibility;
                EnableCheckbox.SetValue(Grid.ColumnProperty, 1);
                // Checked is raised only when the box becomes checked, so unticking it raises no
                // EnableCheckBoxChecked event.
                EnableCheckbox.Checked += this.EnableCheckBox_Checked;
                // The "Enable" prefix keeps this tag apart from the input control's tag, so
                // GetControl with a bare key finds the input; for key Port this box carries
                // "EnablePort", which EnableCheckBoxChecked reports.
                EnableCheckbox.Tag = "Enable" + common.Key;
                EnableCheckbox.VerticalAlignment = VerticalAlignment.Top;
                thisGrid.Children.Add(EnableCheckbox);
                // listControlName gets this box first and then the row's input control, if the
                // type adds one; KeyDown's i + 2 step relies on this pairing.
                this.listControlName.Add(EnableCheckbox);

                // Column 2 stacks the input control above an optional description line.
                StackPanel stackPanel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Vertical, VerticalAlignment = VerticalAlignment.Top };
                stackPanel.SetValue(Grid.ColumnProperty, 2);
                stackPanel.Width = this.width;

                // A ControlType matching no case leaves the panel without an input, and only the
                // enable box goes into listControlName for that row.
                switch (common.ControlType)
                {
                    case CommonInputWindowControlType.String:
                        TextBox textbox = new TextBox();
                        Binding textboxBinding = new Binding("Value") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        // Text updates Value on each keystroke, so ResultList and Check see typed
                        // text without the box losing focus.
                        textbox.SetBinding(TextBox.TextProperty, textboxBinding);
                        //IsEnable
                        Binding textboxEnableBinding = new Binding("IsEnable") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        Binding textboxIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        textbox.SetBinding(TextBox.IsEnabledProperty, textboxEnableBinding);
                        // Unlike the enable check box, IsReadOnly is bound here without
                        // ConvertInvertBool, since TextBox.IsReadOnly already has the flag's
                        // sense.
                        textbox.SetBinding(TextBox.IsReadOnlyProperty, textboxIsReadOnlyBinding);

                        textbox.Tag = common.Key;
                        textbox.TextAlignment = TextAlignment.Left;
                        textbox.VerticalAlignment = VerticalAlignment.Top;
                        textbox.Width = this.width;
                        textbox.Height = 30;
                        textbox.IsReadOnly = common.IsReadOnly;
                        stackPanel.Children.Add(textbox);
                        // Enter in this box runs KeyDown, which validates the field and moves
                        // focus.
                        textbox.KeyDown += this.KeyDown;
                        this.listControlName.Add(textbox);
                        this.inputControlNameList.Add(common);
                        break;

                    case CommonInputWindowControlType.TextBlock:
                        // A TextBlock row only displays TextBlockValue; it puts no input into
                        // listControlName, only its enable box, and its result keeps DefaultValue
                        // as Value.
                        TextBlock textBlock1 = new TextBlock()
                        {
                            Text = common.TextBlockValue,
                            Tag = common.Key,
                            TextAlignment = TextAlignment.Left,
                            Margin = new Thickness(0, 8, 0, 0),
                            VerticalAlignment = VerticalAlignment.Top,
                            Height = 30,
                            Width = this.width
                        };

                        stackPanel.Children.Add(textBlock1);
                        this.inputControlNameList.Add(common);
                        break;

                    // The Bool panel goes straight into the row grid at column 1 rather than into
                    // the column-2 panel, and shows CheckBoxRemark beside the box.
                    case CommonInputWindowControlType.Bool:
                        StackPanel stackPanelbool = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
                        stackPanelbool.SetValue(Grid.ColumnProperty, 1);
                        stackPanelbool.Width = this.width;
                        stackPanelbool.Height = 30;

                        CheckBox checkBoxBool = new CheckBox();
                        // This box edits IsChecked, not Value, so NotNull and pattern checks on
                        // Value do not see the tick state.
                        Binding checkBoxBoolBinding = new Binding("IsChecked") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        Binding checkBoxBoolIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new ConvertInvertBool() };
                        checkBoxBool.SetBinding(CheckBox.IsCheckedProperty, checkBoxBoolBinding);
                        checkBoxBool.Tag = common.Key;
                        // Ticking raises CommonInputCheckBoxChecked with the key, the new state
                        // and a fresh ResultList; as with the enable box, unticking raises
                        // nothing.
                        checkBoxBool.Checked += this.CommonInputCheckBox_Checked;
                        stackPanelbool.Children.Add(checkBoxBool);
                        TextBlock textBlockBool = new TextBlock() { Margin = new Thickness(5, 0, 0, 0), Text = common.CheckBoxRemark };
                        stackPanelbool.Children.Add(textBlockBool);

                        thisGrid.Children.Add(stackPanelbool);
                        this.listControlName.Add(checkBoxBool);
                        this.inputControlNameList.Add(common);
                        break;

                    case CommonInputWindowControlType.Password:
                        // PasswordBox.Password is not a dependency property and cannot be bound,
                        // so the box is seeded from Value here and KeyDown and Check copy the
                        // typed password back into Value.
                        PasswordBox passwordBox = new PasswordBox() { Password = result.Value };
                        Binding passwordBoxEnableBinding = new Binding("IsEnable") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        Binding passwordBoxIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new ConvertInvertBool() };
                        passwordBox.SetBinding(TextBox.IsEnabledProperty, passwordBoxEnableBinding);
                        passwordBox.Tag = common.Key;
                        passwordBox.Width = this.width;
                        // The Tag becomes the result object itself; KeyDown and Check read a
                        // password box's Tag as CommonInputResult, while other inputs carry the
                        // key string.
                        passwordBox.Tag = result;
                        passwordBox.Height = 30;
                        passwordBox.VerticalAlignment = VerticalAlignment.Top;
                        stackPanel.Children.Add(passwordBox);
                        passwordBox.KeyDown += this.KeyDown;
                        this.listControlName.Add(passwordBox);
                        this.inputControlNameList.Add(common);
                        break;

                    case CommonInputWindowControlType.SELECTFILE:
                        // File rows pass Filter to the picker, and Check also requires a non-blank
                        // path here to name an existing file.
                        SelectPathControl select = new SelectPathControl() { Width = this.width, SelectMode = SelectModeType.file };
                        // No UpdateSourceTrigger is given, so Value follows the default trigger of
                        // PathProperty rather than the text box's per-keystroke update.
                        Binding fileBinding = new Binding("Value") { Mode = BindingMode.TwoWay };
                        select.Filter = common.Filter;
                        select.SetBinding(SelectPathControl.PathProperty, fileBinding);
                        //IsEnable
                        Binding fileEnableBinding = new Binding("IsEnable") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        Binding fileIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        select.SetBinding(SelectPathControl.IsEnabledProperty, fileEnableBinding);
                        select.SetBinding(SelectPathControl.ReadOnlyProperty, fileIsReadOnlyBinding);
                        select.Tag = common.Key;
                        select.IsEnabled = !common.IsReadOnly;
                        select.VerticalAlignment = VerticalAlignment.Top;
                        stackPanel.Children.Add(select);
                        select.KeyDown += this.KeyDown;
                        this.listControlName.Add(select);
                        this.inputControlNameList.Add(common);
                        break;

                    case CommonInputWindowControlType.SELECTFOLDER:
                        // Folder rows reuse the select variable declared in the file case, since
                        // all sections of a C# switch share one scope.
                        select = new SelectPathControl() { SelectMode = SelectModeType.folder, Width = this.width };

                        Binding folderBinding = new Binding("Value") { Mode = BindingMode.TwoWay };
                        select.SetBinding(SelectPathControl.PathProperty, folderBinding);
                        //IsEnable
                        Binding folderEnableBinding = new Binding("IsEnable") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        Binding folderIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        select.SetBinding(SelectPathControl.IsEnabledProperty, folderEnableBinding);
                        select.SetBinding(SelectPathControl.ReadOnlyProperty, folderIsReadOnlyBinding);
                        select.Tag = common.Key;
                        select.IsEnabled = !common.IsReadOnly;
                        select.VerticalAlignment = VerticalAlignment.Top;
                        stackPanel.Children.Add(select);
                        select.KeyDown += this.KeyDown;
                        this.listControlName.Add(select);
                        this.inputControlNameList.Add(common);
                        break;

                    case CommonInputWindowControlType.SELECTLIST:
                        // List rows take a Filter like file rows, but Check does not test their
                        // paths for existence.
                        select = new SelectPathControl() { SelectMode = SelectModeType.list, Width = this.width, Filter = common.Filter };

                        Binding listBinding = new Binding("Value") { Mode = BindingMode.TwoWay };
                        select.SetBinding(SelectPathControl.PathProperty, listBinding);
                        //IsEnable
                        Binding listEnableBinding = new Binding("IsEnable") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        Binding listIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        select.SetBinding(SelectPathControl.IsEnabledProperty, listEnableBinding);
                        select.SetBinding(SelectPathControl.ReadOnlyProperty, listIsReadOnlyBinding);
                        select.Tag = common.Key;
                        select.IsEnabled = !common.IsReadOnly;
                        select.VerticalAlignment = VerticalAlignment.Top;
                        stackPanel.Children.Add(select);
                        select.KeyDown += this.KeyDown;
                        this.listControlName.Add(select);
                        this.inputControlNameList.Add(common);
                        break;

                    case CommonInputWindowControlType.ComboBox:
                        ComboBox comboBox = new ComboBox();
                        comboBox.Width = this.width;
                        comboBox.Height = 30;
                        comboBox.Tag = common.Key;
                        // Items is the collection built from Values in InitSource, and
                        // SelectedValue writes the chosen string into Value; with no
                        // SelectedValuePath the item itself is the selected value.
                        Binding comboxlistBinding = new Binding("Items") { Mode = BindingMode.TwoWay };
                        comboBox.SetBinding(ComboBox.ItemsSourceProperty, comboxlistBinding);
                        Binding comboxlistValueBinding = new Binding("Value") { Mode = BindingMode.TwoWay };
                        comboBox.SetBinding(ComboBox.SelectedValueProperty, comboxlistValueBinding);
                        //IsEnable
                        Binding comboxEnableBinding = new Binding("IsEnable") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        Binding comboxIsReadOnlyBinding = new Binding("IsReadOnly") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                        comboBox.SetBinding(ComboBox.IsReadOnlyProperty, comboxIsReadOnlyBinding);
                        comboBox.SetBinding(ComboBox.IsEnabledProperty, comboxEnableBinding);
                        comboBox.Tag = common.Key;
                        comboBox.IsReadOnly = common.IsReadOnly;
                        comboBox.VerticalAlignment = VerticalAlignment.Top;
                        stackPanel.Children.Add(comboBox);
                        comboBox.KeyDown += this.KeyDown;
                        this.listControlName.Add(comboBox);
                        this.inputControlNameList.Add(common);
                        break;
                }

                // The description line is added only if the model has a non-blank Description when
                // the row is built; later changes update an existing line through the binding but
                // cannot add one.
                if (!string.IsNullOrWhiteSpace(common.Description))
                {
                    TextBlock textBlock1 = new TextBlock();
                    Binding DescriptionBinding = new Binding("Description") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                    textBlock1.SetBinding(TextBlock.TextProperty, DescriptionBinding);
                    textBlock1.Margin = new Thickness(0, 5, 0, 15);
                    textBlock1.TextAlignment = TextAlignment.Left;
                    textBlock1.TextWrapping = TextWrapping.Wrap;
                    stackPanel.Children.Add(textBlock1);
                }

                thisGrid.Children.Add(stackPanel);

                // Column 3 shows the validation state: ConvertBoolToResultImage turns Result into
                // an image source, including the null Result held before any check.
                Image image = new Image() { Width = 30, Height = 30 };
                Binding imageBinding = new Binding("Result");
                imageBinding.Path = new PropertyPath("Result");
                imageBinding.Converter = new ConvertBoolToResultImage();
                image.SetBinding(Image.SourceProperty, imageBinding);
                image.SetValue(Grid.ColumnProperty, 3);
                image.VerticalAlignment = VerticalAlignment.Top;
                thisGrid.Children.Add(image);
                // StackPanelParent comes from the XAML part of this control; rows appear in the
                // order of the input list.
                this.StackPanelParent.Children.Add(thisGrid);
            }
        }

        /// <summary>
        /// 获取结果列表
        /// </summary>
        public List<CommonInputResult> ResultList
        {
            // ToList gives a new list on each call, but its items are the same result objects the
            // controls are bound to.
            get { return this.CommonInputResults.Values.ToList(); }
        }

        /// <summary>
        /// 输入窗体集合
        /// </summary>
        public List<CommonInputWindowModel> CommonInputWindowModels
        {
            // Returns the list last passed to InitSource itself, not a copy.
            get { return this.inputList; }
        }

        /// <summary>
        /// The GetControl
        /// </summary>
        /// <typeparam name="T">.</typeparam>
        /// <param name="key">The key<see cref="string"/></param>
        /// <returns>The <see cref="T"/></returns>
        private T GetControl<T>(string key) where T : Control
        {
            // Returns the first tracked control of type T whose Tag text equals key, or null.
            // Enable boxes carry "Enable" plus the key, and password boxes carry a result object
            // whose text is whatever its ToString gives.
            return this.listControlName.Where(x => x is T && x.Tag.ToString().Equals(key)).FirstOrDefault() as T;
        }

        /// <summary>
        /// 公共输入check框事件
        /// </summary>
        public event EventHandler<GenericEventArgs<Tuple<string, bool?>>> EnableCheckBoxChecked;

        /// <summary>
        /// 公共输入check框事件
        /// </summary>
        public event EventHandler<GenericEventArgs<Tuple<string, bool?, List<CommonInputResult>>>> CommonInputCheckBoxChecked;

        /// <summary>
        /// The CommonInputCheckBox_Checked
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RoutedEventArgs"/></param>
        private void CommonInputCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The sender is a Bool row's check box, whose Tag is the row key; the fresh ResultList
            // lets handlers read every field's current value.
            this.CommonInputCheckBoxChecked?.Invoke(this, new GenericEventArgs<Tuple<string, bool?, List<CommonInputResult>>>(new Tuple<string, bool?, List<CommonInputResult>>((sender as CheckBox).Tag.ToString(), (sender as CheckBox).IsChecked, ResultList)));
        }

        /// <summary>
        /// The EnableCheckBox_Checked
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RoutedEventArgs"/></param>
        private void EnableCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The reported string is the box's Tag, "Enable" followed by the row key.
            this.EnableCheckBoxChecked?.Invoke(this, new GenericEventArgs<Tuple<string, bool?>>(new Tuple<string, bool?>((sender as CheckBox).Tag.ToString(), (sender as CheckBox).IsChecked)));
        }

        /// <summary>
        /// The KeyDown
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="KeyEventArgs"/></param>
        private void KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is handled; other keys are left alone.
            if (e.Key == Key.Return)
            {
                // The sender's position in listControlName drives both the focus kept on error and
                // the move to the next field.
                for (int i = 0; i < this.listControlName.Count; i++)
                {
                    if (this.listControlName[i] == sender)
                    {
                        // Password boxes keep their result in Tag; every other input keeps the
                        // key, which is looked up in the dictionary.
                        CommonInputResult result = this.listControlName[i].Tag as CommonInputResult ?? this.CommonInputResults[this.listControlName[i].Tag.ToString()];
                        bool error = false;
                        var getResult = this.CommonInputResults[result.Key];
                        if (sender is PasswordBox passwordBox)
                        {
                            // The password is copied into Value before validating, since it has no
                            // binding.
                            getResult.Value = passwordBox.Password;
                        }

                        // Result is reset to true first, so a field corrected since the last check
                        // loses its failure mark. Unlike Check, this ignores IsEnable and does no
                        // file-existence test.
                        getResult.Result = true;
                        // NotNull rejects null, empty and whitespace-only values such as "   ".
                        if (result.NotNull && string.IsNullOrWhiteSpace(getResult.Value))
                        {
                            getResult.Result = false;
                            error = true;
                        }

                        // Patterns apply only to String and Password rows. A Value never set is
                        // matched as empty text, and matching is unanchored unless the pattern
                        // anchors itself: "\d" passes "a1".
                        if (!string.IsNullOrWhiteSpace(result.RegexStr)
                            && (result.ControlType == CommonInputWindowControlType.String
                            || result.ControlType == CommonInputWindowControlType.Password))
                        {
                            Regex regex = new Regex(result.RegexStr);
                            if (!regex.Match(getResult.Value ?? string.Empty).Success)
                            {
                                getResult.Result = false;
                                error = true;
                            }
                        }

                        if (error)
                        {
                            // On failure focus stays on the same field so the user can correct it.
                            this.listControlName[i].Focus();
                            return;
                        }
                        else
                        {
                            // i + 2 skips the next row's enable box, which sits before its input.
                            // With rows A and B both String, the list is [EnableA, A, EnableB, B],
                            // and Enter in A (i = 1) focuses index 3, which is B.
                            if (i + 2 < this.listControlName.Count)
                            {
                                this.listControlName[i + 2].Focus();
                                return;
                            }

                            // Enter in the last input runs the full Check, so every row's Result
                            // mark is refreshed.
                            this.Check();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Check
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool Check()
        {
            bool hasError = false;
            // Password values are pulled in first because a PasswordBox has no binding to Value;
            // InitSource set its Tag to the result object.
            this.listControlName.ForEach(x =>
            {
                if (x is PasswordBox passwordBox)
                {
                    (x.Tag as CommonInputResult).Value = passwordBox.Password;
                }

                return;
            });

            // Every model is checked even after a failure, so all invalid rows are marked in one
            // pass.
            this.inputList.ForEach(x =>
            {
                var getResult = this.CommonInputResults[x.Key];
                // Each row is marked passed before testing, so disabled rows (IsEnable false) stay
                // passed whatever they hold.
                getResult.Result = true;
                if (getResult.IsEnable)
                {
                    if (x.NotNull && string.IsNullOrWhiteSpace(getResult.Value))
                    {
                        getResult.Result = false;
                        hasError = true;
                    }

                    if (!string.IsNullOrWhiteSpace(getResult.RegexStr)
                            && (getResult.ControlType == CommonInputWindowControlType.String
                            || getResult.ControlType == CommonInputWindowControlType.Password))
                    {
                        // An invalid pattern makes the Regex constructor throw an
                        // ArgumentException, which is not caught here and leaves Check.
                        Regex regex = new Regex(getResult.RegexStr);
                        if (!regex.Match(getResult.Value ?? string.Empty).Success)
                        {
                            getResult.Result = false;
                            hasError = true;
                        }
                    }

                    // Only non-blank SELECTFILE values are tested: a blank path passes unless
                    // NotNull is set, and a path naming a folder fails because File.Exists returns
                    // false for directories.
                    if (!string.IsNullOrWhiteSpace(getResult.Value) &&
                        x.ControlType == CommonInputWindowControlType.SELECTFILE
                        && !File.Exists(getResult.Value))
                    {
                        getResult.Result = false;
                        hasError = true;
                    }
                }
            });
            // Field errors end the check before BeforeBtnOK runs, so the hook only sees input that
            // passed every field test.
            if (hasError)
            {
                return false;
            }

            // A set hook can still reject the input; it receives a fresh ResultList, and returning
            // false makes Check fail without changing any row's Result.
            if (this.BeforeBtnOK != null && !this.BeforeBtnOK.Invoke(this.ResultList))
            {
                return false;
            }

            // True means no enabled row failed and the hook, if any, accepted the results.
            return true;
        }
    }
}
