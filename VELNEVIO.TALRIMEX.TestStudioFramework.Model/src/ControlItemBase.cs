/*
 * Builds the display blocks for one region. Index 0 of Controls holds the selected block, every
 * other block k sits at index k, and a numbered marker Viewbox fills the slot the selected block
 * left. A picture box click, or a messenger message with token AutoSwitch plus MagnetID, passes a
 * block number to SetMaxScreen. SetMaxScreen either swaps that block into index 0 or, when it is
 * already selected, toggles the first column width. Derived classes decide whether a swap may
 * happen and react to it through the four abstract members.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.WinFormControls;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// 主区域显示控件数据模型
    /// </summary>
    public abstract class ControlItemBase : DependencyObject, IUCFControl
    {
        /// <summary>
        /// 主区域控件列表(视频控件)
        /// </summary>
        public List<WinformPictureBox> WinformPictureBoxs { get; set; } = new List<WinformPictureBox>();
        /// <summary>
        /// 第二控件列表(图片控件)
        /// </summary>
        public List<WinformPictureBox> AnotherWinformPictureBoxs { get; set; } = new List<WinformPictureBox>();
        /// <summary>
        /// 图片是否启用(左右两个图片控件)
        /// </summary>
        public bool AnotherWinformPictureBoxEnable { get; set; } = false;
        /// <summary>
        /// 当前索引位置
        /// </summary>
        public int NowIndex { get; private set; } = 1;
        /// <summary>
        /// 主区域显示块列表
        /// 第1位为左侧选择列
        /// 第2~N位为中间视频播放控件列
        /// </summary>
        public ObservableCollection<FrameworkElement> Controls { get; set; } = new ObservableCollection<FrameworkElement>();
        /// <summary>
        /// 是否全显
        /// </summary>
        private bool ShowMax = false;
        /// <summary>
        /// Raised after each width toggle in SetMaxScreen, with null event args.
        /// </summary>
        public event EventHandler MaxScreenChangedEvent;
        /// <summary>
        /// Raised on a double click of any main or secondary picture box, with null args.
        /// </summary>
        public event EventHandler FloatPictureChangeEvent;
        /// <summary>
        /// 当播放器切换视频源事件
        /// </summary>
        public event EventHandler<object> SourceChangedEvent;
        /// <summary>
        /// 控件构造函数
        /// </summary>
        /// <param name="MagnetId">单个区域标识符</param>
        /// <param name="count">块数量</param>
        /// <param name="anotherWinformPictureBoxEnable">是否开启Picture控件</param>
        public ControlItemBase(string MagnetId, int count, bool anotherWinformPictureBoxEnable = false)
        {
            // Must be set before the messenger registration at the end, because MagnetID forms the
            // AutoSwitch token.
            MagnetID = MagnetId;
            AnotherWinformPictureBoxEnable = anotherWinformPictureBoxEnable;
            Viewbox viewbox = new Viewbox();
            viewbox.Uid = "0";
            TextBlock textBlock = new TextBlock();
            // Replaces the 4-star default of ColWidthProperty with 60 pixels. SetMaxScreen later
            // toggles between this value and 1 pixel.
            ColWidth = new GridLength(60, GridUnitType.Pixel);
            textBlock.Text = "1";
            viewbox.Child = textBlock;
            Controls.Add(viewbox);
            for (int i = 1; i <= count; i++)
            {
                Grid grid = new Grid();
                // With the second picture enabled, the grid has three columns: two 20-star picture
                // columns with a 1-star gap of 1 to 10 pixels between them. The main picture takes
                // column 0 and the secondary picture takes column 2.
                var csa1 = new ColumnDefinition() { Width = new GridLength(20, GridUnitType.Star) };
                grid.ColumnDefinitions.Add(csa1);
                if (AnotherWinformPictureBoxEnable)
                {
                    var csa2 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star), MaxWidth = 10, MinWidth = 1 };
                    var csa3 = new ColumnDefinition() { Width = new GridLength(20, GridUnitType.Star) };
                    grid.ColumnDefinitions.Add(csa2);
                    grid.ColumnDefinitions.Add(csa3);
                }
                // The grid and both of its picture boxes share Uid i, so a click on either picture
                // reports the same block number.
                grid.Uid = i.ToString();
                WinformPictureBox winformPictureBox = new WinformPictureBox();
                winformPictureBox.Uid = i.ToString();
                winformPictureBox.PictureBoxClick += WinformPictureBox_PictureBoxClick;
                winformPictureBox.PictureBoxDoubleClick += WinformPictureBox_PictureBoxDoubleClick;
                winformPictureBox.SetValue(Grid.ColumnProperty, 0);
                grid.Children.Add(winformPictureBox);
                WinformPictureBoxs.Add(winformPictureBox);
                if (AnotherWinformPictureBoxEnable)
                {
                    WinformPictureBox winformPictureBox1 = new WinformPictureBox();
                    winformPictureBox1.Uid = i.ToString();
                    winformPictureBox1.PictureBoxClick += WinformPictureBox_PictureBoxClick;
                    winformPictureBox1.PictureBoxDoubleClick += WinformPictureBox_PictureBoxDoubleClick;
                    winformPictureBox1.SetValue(Grid.ColumnProperty, 2);
                    grid.Children.Add(winformPictureBox1);
                    AnotherWinformPictureBoxs.Add(winformPictureBox1);
                }
                Controls.Add(grid);
            }
            // Moves block 1 to index 0 and the marker to index 1, giving the layout that
            // SetMaxScreen relies on. For example, with count 3 Controls becomes grid1, marker,
            // grid2, grid3.
            Swap(1, 0);
            ((IMessenger)Singleton<DataCenterContext>.Instance.TALRIMEXMessenger).Register<int>(this, string.Format("AutoSwitch{0}", MagnetID),
            (vm) =>
            {
                // The message carries a block number, and AutoSwitchMove routes the call through
                // WPFDispatcherBeginInvoke.
                AutoSwitchMove(vm);
            });
        }

        /// <summary>
        ///  视频图片点击事件
        /// </summary>
        private void WinformPictureBox_PictureBoxClick(object sender, EventArgs e)
        {
            var selfindex = Convert.ToInt32((sender as WinformPictureBox).Uid);
            // Controls[0] always holds the selected block, so its Uid is the selected block
            // number.
            var showindex = Convert.ToInt32(Controls[0].Uid);
            SetMaxScreen(selfindex, showindex);
        }
        /// <summary>
        ///  视频图片双击事件
        /// </summary>
        protected void WinformPictureBox_PictureBoxDoubleClick(object sender, EventArgs e)
        {
            FloatPictureChangeEvent?.Invoke(this, null);
        }
        //抽屉图片的位置变换
        private void Swap(int oldIndex, int newIndex)
        {
            var b = Controls[newIndex];
            Controls[newIndex] = Controls[oldIndex];
            Controls[oldIndex] = b;
        }
        #region Properties
        public static readonly DependencyProperty ColWidthProperty =
            DependencyProperty.Register("ColWidth", typeof(System.Windows.GridLength), typeof(ControlItemBase), new PropertyMetadata(new GridLength(4, GridUnitType.Star)));
        /// <summary>
        /// 获取设置第一个图片列的宽度
        /// </summary>
        public GridLength ColWidth
        {
            get { return (GridLength)GetValue(ColWidthProperty); }
            set { SetValue(ColWidthProperty, value); }
        }
        /// <summary>
        /// 单个区域标识符
        /// </summary>
        public string MagnetID { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// 设置视频模块的最大化操作
        /// </summary>
        /// <param name="selfIndex">自身视频的UID</param>
        /// <param name="showIndex">左侧TxBk所在位置UID值</param>
        private void SetMaxScreen(int selfIndex, int showIndex)
        {
            if (selfIndex != showIndex)
            {
                // Trace with count 3, block 1 selected and block 3 clicked. The first swap turns
                // grid1, marker, grid2, grid3 into grid1, grid3, grid2, marker, and the second
                // turns it into grid3, grid1, grid2, marker. The marker now sits at index 3 and
                // its text becomes 3. If the derived check returns false, nothing changes and no
                // event fires.
                if (CanExcuteWinformPictureBoxSwap())
                {
                    //正常开启流程
                    Swap(selfIndex, showIndex);
                    Swap(showIndex, 0);
                    (((Controls[selfIndex] as Viewbox).Child as TextBlock)).Text = string.Format("{0}", selfIndex);
                    WinformPictureBoxSwapAction(selfIndex);
                    // Set before the event argument is built, so GetNewVideoPlayeTestBasicVM and
                    // the event handlers see the new block number. AutoSwitchMove compares against
                    // this value.
                    NowIndex = selfIndex;
                    SourceChangedEvent?.Invoke(this, GetNewVideoPlayeTestBasicVM());
                    AfterSwitchMoveSuccess();
                }
            }
            else
            {
                //全屏显示
                if (ShowMax)
                {
                    // ShowMax starts false and the constructor already set 60 pixels. So the first
                    // toggle keeps 60 pixels and sets ShowMax true, and the second toggle sets 1
                    // pixel.
                    ColWidth = new GridLength(1, GridUnitType.Pixel);
                    ShowMax = false;
                }
                else
                {
                    ColWidth = new GridLength(60, GridUnitType.Pixel);
                    ShowMax = true;
                }
                MaxScreenChangedEvent?.Invoke(this, null);
            }
        }
        /// <summary>
        /// 自动最大化切换视频块
        /// </summary>
        /// <param name="selfindex">控件位置索引</param>
        private void AutoSwitchMove(int selfindex)
        {
            // Uses NowIndex rather than Controls[0].Uid; both name the selected block, because
            // NowIndex is updated on each successful swap. An index outside 1..count makes the
            // Controls indexer throw once a swap is attempted.
            this.WPFDispatcherBeginInvoke(new Action(() =>
            {
                SetMaxScreen(selfindex, NowIndex);
            }));
        }
        /// <summary>
        /// 抽屉 视频块单个控件是否可以执行图片交换(视频控件和图片控件)
        /// </summary>
        /// <returns></returns>
        public abstract bool CanExcuteWinformPictureBoxSwap();
        /// <summary>
        /// 单个控件执行视频块交换
        /// </summary>
        public abstract void WinformPictureBoxSwapAction(int selfIndex);
        /// <summary>
        /// 获取为单画布时需传入的paramters
        /// </summary>
        /// <returns></returns>
        public abstract object GetNewVideoPlayeTestBasicVM();

        /// <summary>
        /// Called last, after the swaps, the NowIndex update and SourceChangedEvent.
        /// </summary>
        public abstract void AfterSwitchMoveSuccess();
        #endregion
    }
}
