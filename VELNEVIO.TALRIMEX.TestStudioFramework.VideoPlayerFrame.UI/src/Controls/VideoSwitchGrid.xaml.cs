/*
 * Displays a ControlItemBase, which is set as DataContext, and re-exposes three of its events so
 * that handlers added on the grid attach directly to the item. SetSource must run before any
 * handler is added or removed, because each accessor uses the stored item. Handlers are attached
 * to the item rather than to the grid, so after a later SetSource they stay on the previous item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.Models;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Controls
{
    /// <summary>
    /// 视频切换网格界面
    /// </summary>
    public partial class VideoSwitchGrid : UserControl, IUCFControl
    {
        private ControlItemBase controlItem;

        public VideoSwitchGrid()
        {
            InitializeComponent();
            // Each grid instance gets its own new GUID string as MagnetID.
            MagnetID = Guid.NewGuid().ToString();
        }

        public void SetSource(ControlItemBase controlItemBase)
        {
            // The item is stored so that the event accessors below can reach it, and it is also
            // bound through DataContext.
            this.controlItem = controlItemBase;
            this.DataContext = controlItemBase;
        }

        #region 事件转发

        /// <summary>
        /// 转发最大化屏幕事件
        /// </summary>
        public event EventHandler MaxScreenChangedEvent
        {
            add
            {
                this.controlItem.MaxScreenChangedEvent += value;
            }
            remove
            {
                this.controlItem.MaxScreenChangedEvent -= value;
            }
        }

        /// <summary>
        /// 转发浮动图像事件
        /// </summary>
        public event EventHandler FloatPictureChangeEvent
        {
            add
            {
                this.controlItem.FloatPictureChangeEvent += value;
            }
            remove
            {
                this.controlItem.FloatPictureChangeEvent -= value;
            }
        }

        /// <summary>
        /// 转发当前Source改变事件
        /// </summary>
        public event EventHandler<object> SourceChangedEvent
        {
            add
            {
                this.controlItem.SourceChangedEvent += value;
            }
            remove
            {
                this.controlItem.SourceChangedEvent -= value;
            }
        }
        #endregion

        public string MagnetID
        {
            get;
            set;
        }
    }
}
