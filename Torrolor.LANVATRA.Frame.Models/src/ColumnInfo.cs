/*
 * Records a WPF DataGrid's column layout as two parallel lists, where position i in each list
 * describes the same column: its display position and its visibility.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Torrolor.LANVATRA.Frame.Models
{
    public class ColumnInfo
    {
        /// <summary>
        /// 记录dataGrid的列的Index
        /// </summary>
        public List<int> ColumnIndexs { get; set; }
        /// <summary>
        /// 记录dataGrid的Visibilitys
        /// </summary>
        public List<Visibility> ColumnVisibilities { get; set; }
        
        /// <summary>
        /// 初始化ColumnInfo对象
        /// </summary>
        public ColumnInfo()
        {
            ColumnIndexs = new List<int>();
            ColumnVisibilities = new List<Visibility>();
        }

        /// <summary>
        /// 添加dataGrid的ColumnIndex和Visibility到Model中
        /// </summary>
        /// <param name="col"></param>
        public void Add(DataGridColumn col)
        {
            // Both lists are appended together so they keep the same length. The stored index is
            // the column's current display position.
            ColumnIndexs.Add(col.DisplayIndex);
            ColumnVisibilities.Add(col.Visibility);
        }

        /// <summary>
        /// 清空所有列信息
        /// </summary>
        public void Clear()
        {
            // Both lists are cleared together so they stay aligned.
            ColumnIndexs.Clear();
            ColumnVisibilities.Clear();
        }
    }
}
