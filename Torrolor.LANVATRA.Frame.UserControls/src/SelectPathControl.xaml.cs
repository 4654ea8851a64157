namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// 路径选择控件：文本框显示路径，按钮按 SelectMode 打开文件/文件夹选择对话框。
    /// </summary>
    public partial class SelectPathControl : UserControl
    {
        /// <summary>
        /// 路径（默认双向绑定）
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register("Path", typeof (string), typeof (SelectPathControl),
                                        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
                                        {
                                            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                        });

        /// <summary>
        /// 只读：只读时不能输入，也不能选择
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("ReadOnly", typeof (bool), typeof (SelectPathControl),
                                        new PropertyMetadata(false, OnReadOnlyChanged));

        public SelectPathControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 路径
        /// </summary>
        public string Path
        {
            get => (string) this.GetValue(PathProperty);
            set => this.SetValue(PathProperty, value);
        }

        /// <summary>
        /// 只读
        /// </summary>
        public bool ReadOnly
        {
            get => (bool) this.GetValue(ReadOnlyProperty);
            set => this.SetValue(ReadOnlyProperty, value);
        }

        /// <summary>
        /// 文件过滤（如 "Excel|*.xlsx"），文件夹方式不使用
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// 选择方式
        /// </summary>
        public SelectModeType SelectMode { get; set; } = SelectModeType.file;

        private static void OnReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SelectPathControl) d;
            control.btnSelect.IsEnabled = !(bool) e.NewValue;
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectMode == SelectModeType.folder)
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    if (!string.IsNullOrEmpty(this.Path) && System.IO.Directory.Exists(this.Path))
                    {
                        dialog.SelectedPath = this.Path;
                    }
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        this.Path = dialog.SelectedPath;
                    }
                }
                return;
            }

            var fileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = this.SelectMode == SelectModeType.list,
                CheckFileExists = true
            };
            if (!string.IsNullOrEmpty(this.Filter))
            {
                fileDialog.Filter = this.Filter;
            }
            if (fileDialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                this.Path = this.SelectMode == SelectModeType.list
                                ? string.Join(";", fileDialog.FileNames)
                                : fileDialog.FileName;
            }
        }
    }
}
