using System.Collections.Generic;

namespace CommonModuleCustomTool.Plugin.MergeTest.Model
{
    /// <summary>
    /// 标签模板（UserData\LabelTemplate\*.json）：标签尺寸（像素）和其上的控件
    /// </summary>
    public class LabelInfo
    {
        /// <summary>
        /// 标签宽（像素）
        /// </summary>
        public int LabelWidth { get; set; }
        /// <summary>
        /// 标签高（像素）
        /// </summary>
        public int LabelHeight { get; set; }
        /// <summary>
        /// 控件集合 参考：lblSN
        /// </summary>
        public List<LabelModel> LabelInfos { get; set; }
        /// <summary>
        /// 二维码是否带APP下载地址
        /// </summary>
        public bool IsDownloadApp { get; set; }
        /// <summary>
        /// 下载地址区域：国内/国外
        /// </summary>
        public string AreaType { get; set; }
    }

    /// <summary>
    /// 标签上的一个控件：文本、图片或直线；坐标、尺寸和字号为绘图用的float
    /// </summary>
    public class LabelModel
    {
        public ControlType ControlType { get; set; }

        /// <summary>
        /// 左边
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// 上边
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// 控件的宽度
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// 控件的高度
        /// </summary>
        public float Height { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

        public float FontSize { get; set; }

        public LabelModel(ControlType controlType)
        {
            this.ControlType = controlType;
        }
    }

    /// <summary>
    /// 标签模板中的控件种类
    /// </summary>
    public enum ControlType
    {
        Label,
        Image,
        Line
    }
}
