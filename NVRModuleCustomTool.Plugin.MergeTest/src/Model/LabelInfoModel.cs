/*
 * Plain data holders with no logic beyond one constructor. LabelInfo groups a label's overall
 * size, the list of LabelModel controls placed on it and two option fields. Each LabelModel gives
 * one control's type, position, size, key and value text, and font, and FileSyncModel holds an
 * enable switch, its SyncType and a server string.
 */
using NVRModuleCustomTool.Plugin.MergeTest;
using System.Collections.Generic;
using System.Drawing;

namespace NVRModuleCustomTool.Plugin.MergeTest.Model
{
    public class LabelInfo
    {
        /// <summary>
        /// L：为控件距离左边的距离；W：访控件的宽度
        /// </summary>
        public int LabelWidth { get; set; }
        /// <summary>
        /// T：为控件距离顶部的距离，H：为控件的高度
        /// </summary>
        public int LabelHeight { get; set; }
        /// <summary>
        /// 控件集合 参考：lblSN
        /// </summary>
        public List<LabelModel> LabelInfos { get; set; }

        /// <summary>
        /// 是否触发APP下载，测试APP的标签，设置为True
        /// </summary>
        public bool IsDownloadApp { get; set; }
        /// <summary>
        /// 是否用户自定义导入区域，1:代表CTF区域0:代表PRD生产区域
        /// </summary>
        public string AreaType { get; set; }
    }

    public class LabelModel
    {
        public ControlType ControlType { get; set; }

        /// <summary>
        /// 左边
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// 上边
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// 控件的宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 控件的高度
        /// </summary>
        public double Height { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

        public double FontSize { get; set; }

        /// <summary>
        /// FontStyle is a flags enum, so styles combine, e.g. Bold | Italic.
        /// </summary>
        public FontStyle FontStyles { get; set; }

        /// <summary>
        /// No parameterless constructor is declared, so every LabelModel is created with its
        /// ControlType set.
        /// </summary>
        public LabelModel(ControlType controlType)
        {
            this.ControlType = controlType;
        }
    }
    public class FileSyncModel
    {
        public bool IsEnable { get; set; }
        public SyncType SyncType { get; set; }
        public string ServerIPWithName { get; set; }
    }
}
