namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Torrolor.LANVATRA.Frame.Models;
    using Torrolor.LANVATRA.Frame.Utility;

    /// <summary>
    /// 多窗口输出控件：每个命名窗口一个选项卡，按颜色逐条显示文字。
    /// 自带“系统”和“运行”两个窗口，其名称取自字符串资源
    /// Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.System / .Run（向这两个名称输出的调用方用同样的键）。
    /// 各方法可在任意线程调用，界面更新在 UI 线程进行。
    /// </summary>
    public partial class CustomOutputControl : UserControl
    {
        /// <summary>
        /// 每个窗口保留的最多行数，超出时删除最早的行
        /// </summary>
        private const int MaxLines = 5000;

        private const string SystemKey = "Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.System";

        private const string RunKey = "Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.Run";

        /// <summary>
        /// 窗口名 → 窗口；名单在锁内维护，可在任意线程查询。
        /// </summary>
        private readonly Dictionary<string, OutputWindow> windows = new Dictionary<string, OutputWindow>();

        private readonly object sync = new object();

        /// <summary>
        /// 智能模式下待输出的内容
        /// </summary>
        private readonly List<Action> pending = new List<Action>();

        private readonly DispatcherTimer flushTimer;

        private bool smootherMode;

        public CustomOutputControl()
        {
            this.InitializeComponent();
            this.SystemName = ResourceHelper.GetStringResource(SystemKey);
            this.RunName = ResourceHelper.GetStringResource(RunKey);
            // Ticks run Flush on this control's dispatcher at Background priority, so queued
            // output yields to higher-priority work such as input.
            this.flushTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(200d), DispatcherPriority.Background, (sender, e) => this.Flush(), this.Dispatcher);
            // The constructor runs on the UI thread, so both tabs are added at once and System
            // becomes the selected first tab.
            this.CreateWindow(this.SystemName);
            this.CreateWindow(this.RunName);
        }

        /// <summary>
        /// 系统窗口名
        /// </summary>
        public string SystemName { get; private set; }

        /// <summary>
        /// 运行窗口名
        /// </summary>
        public string RunName { get; private set; }

        /// <summary>
        /// 智能模式：输出先缓存，每 200 毫秒成批刷新到界面，大量输出时界面不卡顿；
        /// 关闭时每条输出立即刷新。
        /// </summary>
        public bool SmootherMode
        {
            get => this.smootherMode;
            set
            {
                // The flag changes at once, so Enqueue starts or stops buffering before the timer
                // change below runs.
                this.smootherMode = value;
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (value)
                    {
                        this.flushTimer.Start();
                    }
                    else
                    {
                        this.flushTimer.Stop();
                        // Drains what was buffered while smart mode was on, so switching off loses
                        // nothing.
                        this.Flush();
                    }
                }));
            }
        }

        /// <summary>
        /// 是否存在该名称的窗口
        /// </summary>
        public bool CheckName(string name)
        {
            lock (this.sync)
            {
                // Dictionary keys cannot be null, so null answers false instead of throwing.
                return name != null && this.windows.ContainsKey(name);
            }
        }

        /// <summary>
        /// 创建窗口；已存在时不重复创建
        /// </summary>
        public void CreateWindow(string name)
        {
            // A null name is not filtered here; TryGetValue throws ArgumentNullException.
            this.GetOrCreate(name);
        }

        /// <summary>
        /// 删除窗口
        /// </summary>
        public void DeleteWindow(string name)
        {
            OutputWindow window;
            lock (this.sync)
            {
                if (name == null || !this.windows.TryGetValue(name, out window))
                {
                    return;
                }
                this.windows.Remove(name);
            }
            // Output already queued for this window still runs, but lands in a tab no longer
            // shown.
            this.RunOnUI(() => this.tabControl.Items.Remove(window.Tab));
        }

        /// <summary>
        /// 清空窗口内容
        /// </summary>
        public void Clear(string name)
        {
            OutputWindow window;
            lock (this.sync)
            {
                if (name == null || !this.windows.TryGetValue(name, out window))
                {
                    return;
                }
            }
            // Goes through Enqueue so it stays ordered after earlier output; in smart mode it runs
            // at the next flush.
            this.Enqueue(() => window.Clear());
        }

        /// <summary>
        /// 设置窗口（选项卡）可见性
        /// </summary>
        public void SetItemVisibility(string name, Visibility visibility)
        {
            OutputWindow window;
            lock (this.sync)
            {
                if (name == null || !this.windows.TryGetValue(name, out window))
                {
                    return;
                }
            }
            // RunOnUI flushes pending output first, so this still runs after earlier output.
            this.RunOnUI(() => window.Tab.Visibility = visibility);
        }

        /// <summary>
        /// 输出到指定窗口；窗口不存在时先创建
        /// </summary>
        public void OutputToWindow(string name, string text, OutputColorType ct = OutputColorType.Normal)
        {
            if (name == null)
            {
                return;
            }
            OutputWindow window = this.GetOrCreate(name);
            this.Enqueue(() => window.Append(text, ToBrush(ct)));
        }

        /// <summary>
        /// 输出到系统窗口
        /// </summary>
        public void OutputToSystem(string text, OutputColorType ct = OutputColorType.Normal)
        {
            this.OutputToWindow(this.SystemName, text, ct);
        }

        /// <summary>
        /// 输出到运行窗口
        /// </summary>
        public void OutputToRun(string text, OutputColorType ct = OutputColorType.Normal)
        {
            this.OutputToWindow(this.RunName, text, ct);
        }

        private OutputWindow GetOrCreate(string name)
        {
            OutputWindow window;
            lock (this.sync)
            {
                if (this.windows.TryGetValue(name, out window))
                {
                    return window;
                }
                // The window is in the map before Build runs on the UI thread, so other threads
                // can find it early.
                window = new OutputWindow(name);
                this.windows.Add(name, window);
            }
            // A window named by the raw resource key shows "System" or "Run" instead of the long
            // key.
            string header = name == SystemKey ? "System" : name == RunKey ? "Run" : name;
            this.RunOnUI(() =>
            {
                window.Build(header);
                this.tabControl.Items.Add(window.Tab);
                // Selects the first tab only when none is selected yet.
                if (this.tabControl.SelectedIndex < 0)
                {
                    this.tabControl.SelectedIndex = 0;
                }
            });
            return window;
        }

        /// <summary>
        /// 智能模式下缓存，否则立即排到 UI 线程执行（两者都保持调用顺序）
        /// </summary>
        private void Enqueue(Action action)
        {
            if (this.smootherMode)
            {
                lock (this.pending)
                {
                    this.pending.Add(action);
                }
                return;
            }
            this.RunOnUI(action);
        }

        /// <summary>
        /// Runs only on the UI thread, from the timer tick, the SmootherMode setter or RunOnUI, so
        /// actions may touch controls.
        /// </summary>
        private void Flush()
        {
            Action[] actions;
            lock (this.pending)
            {
                // Takes a snapshot and clears under the lock, then runs the actions outside it so
                // other threads' Enqueue calls are not held up.
                actions = this.pending.ToArray();
                this.pending.Clear();
            }
            foreach (Action action in actions)
            {
                action();
            }
        }

        private void RunOnUI(Action action)
        {
            // On the UI thread the action runs inline, after any buffered output.
            if (this.Dispatcher.CheckAccess())
            {
                // 先刷掉缓存，保证顺序
                this.Flush();
                action();
            }
            else
            {
                // BeginInvoke never blocks the caller; calls queued from one thread run in their
                // call order.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Flush();
                    action();
                }));
            }
        }

        /// <summary>
        /// Normal and any other value fall back to black.
        /// </summary>
        private static Brush ToBrush(OutputColorType ct)
        {
            switch (ct)
            {
                case OutputColorType.Red:
                    return Brushes.Red;
                case OutputColorType.Green:
                    return Brushes.Green;
                case OutputColorType.Blue:
                    return Brushes.Blue;
                default:
                    return Brushes.Black;
            }
        }

        /// <summary>
        /// 一个输出窗口：选项卡 + 只读富文本框，每条输出占一行（文字中的换行另起一行）。
        /// </summary>
        private sealed class OutputWindow
        {
            private RichTextBox textBox;

            public OutputWindow(string name)
            {
                this.Name = name;
            }

            public string Name { get; }

            public TabItem Tab { get; private set; }

            public void Build(string header)
            {
                this.textBox = new RichTextBox
                {
                    IsReadOnly = true,
                    IsDocumentEnabled = true,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    FontFamily = new FontFamily("Consolas, Microsoft YaHei"),
                    Document = new FlowDocument { PagePadding = new Thickness(2d) }
                };
                this.Tab = new TabItem { Header = header, Content = this.textBox };
            }

            public void Append(string text, Brush brush)
            {
                // Text that arrives before Build has made the box is dropped, not held.
                if (this.textBox == null || text == null)
                {
                    return;
                }
                FlowDocument document = this.textBox.Document;
                // Measured before adding, with 1 unit of slack, so the view follows new output
                // only if it was already at the bottom.
                bool atEnd = this.textBox.VerticalOffset + this.textBox.ViewportHeight >= this.textBox.ExtentHeight - 1d;
                // Trailing newlines are dropped first, so "a\r\nb\n" gives "a\r", "b", and then
                // "a", "b" once the '\r' is trimmed; "" gives one empty line.
                string[] lines = text.TrimEnd('\n').Split('\n');
                foreach (string line in lines)
                {
                    var paragraph = new Paragraph(new Run(line.TrimEnd('\r')) { Foreground = brush }) { Margin = new Thickness(0d) };
                    document.Blocks.Add(paragraph);
                }
                // The limit counts paragraphs, so one 3-line message adds 3; at 4999, adding 3
                // removes the 2 oldest.
                while (document.Blocks.Count > MaxLines)
                {
                    document.Blocks.Remove(document.Blocks.FirstBlock);
                }
                if (atEnd)
                {
                    this.textBox.ScrollToEnd();
                }
            }

            public void Clear()
            {
                // Does nothing before Build has created the box.
                this.textBox?.Document.Blocks.Clear();
            }
        }
    }
}
