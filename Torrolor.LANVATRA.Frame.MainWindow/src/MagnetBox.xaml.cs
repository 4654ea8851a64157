/*
 * Lays out user-chosen tiles in a grid. InitMagnet restores saved assignments from FunctionHelper
 * into grid slots. A click whose source is a MagnetTile opens MagnetHost to pick a tile and saves
 * it with the slot's Tag as index, and a click on a placed Magnet raises MagnetClick. MagnetItems
 * is the shared catalog of choosable tiles and must be filled before InitMagnet; saved entries
 * whose Id is not in it are deleted from storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.MainWindow.HomePage;
using Torrolor.LANVATRA.Frame.Models;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// MagnetBox.xaml 的交互逻辑
    /// </summary>
    public partial class MagnetBox : UserControl
    {
        /// <summary>
        /// Raised with the clicked Magnet as argument. It is invoked directly, so a handler must be
        /// attached before clicks arrive.
        /// </summary>
        public event MagnetClickDelegate MagnetClick; //磁贴点击事件
        /// <summary>
        /// 所有隐藏类型菜单列表
        /// </summary>
        public List<MagnetData> MagnetItems { get; set; }    //所有磁贴列表(包含未绘制)

        public MagnetBox()
        {
            InitializeComponent();
            MagnetItems = new List<MagnetData>();
        }

        public void InitMagnet()
        {
            List<CMMagnetModel> userMagnetItems = FunctionHelper.GetUserMagnets();
            if (userMagnetItems.Count > 0)
            {
                for (int i = 0; i < userMagnetItems.Count; i++)
                {
                    CMMagnetModel entity = userMagnetItems[i];
                    // A saved entry with no matching catalog Id is deleted from storage and
                    // skipped.
                    MagnetData item = FindMagnetItem(entity);
                    if (item == null)
                    {
                        DeleteMagnet(new List<CMMagnetModel> { entity });
                        continue;
                    }
                    // Marks the catalog item as in use, then places it into the grid child at
                    // MagnetIndex; for example, index 3 fills the fourth child, which must be a
                    // MagnetTile.
                    item.IsAssigned = true;
                    (contentGrid.Children[entity.MagnetIndex] as MagnetTile).Content = new Magnet(item);
                }
            }
        }
        /// <summary>
        /// 点击空磁贴位时选择并保存磁贴，点击已有磁贴时触发磁贴点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The routed event's Source decides the action: a MagnetTile is a slot to fill, and a
            // Magnet is a placed tile to report.
            if (e.Source is MagnetTile)
            {
                //添加磁贴选择项
                MagnetHost magnetHost = new MagnetHost(MagnetItems);
                magnetHost.ShowDialog();
                // A null Magnet means nothing was picked, so neither the slot nor storage changes.
                if (magnetHost.Magnet != null)
                {
                    (e.Source as MagnetTile).Content = new Magnet(magnetHost.Magnet);
                    //保存数据
                    CMMagnetModel entity = new CMMagnetModel
                    {
                        MagnetId = magnetHost.Magnet.Id,
                        MagnetTitle = magnetHost.Magnet.Title,
                        MagnetIndex = Convert.ToInt32((e.Source as MagnetTile).Tag)
                    };
                    // The slot's Tag, converted to int, becomes MagnetIndex, which InitMagnet
                    // later uses to put the tile back into the same grid child.
                    SaveMagnet(new List<CMMagnetModel> { entity });
                }
            }
            else if (e.Source is Magnet)
            {
                MagnetClick(e.Source);
            }
        }

        private MagnetData FindMagnetItem(CMMagnetModel entity)
        {
            return MagnetItems.FirstOrDefault(p => p.Id == entity.MagnetId);
        }

        private void Magnet_Remove(object sender, RoutedEventArgs e)
        {
            Magnet magnet = e.Source as Magnet;
            if (magnet != null)
            {
                CMMagnetModel entity = new CMMagnetModel
                {
                    MagnetId = magnet.Id,
                    MagnetTitle = magnet.Title
                };
                // The delete model carries only Id and Title, with no slot index.
                DeleteMagnet(new List<CMMagnetModel> { entity });
                //修改菜单项状态
                MagnetData item = MagnetItems.FirstOrDefault(p => p.Id == entity.MagnetId && p.Title == entity.MagnetTitle);
                if (item != null)
                {
                    item.IsAssigned = false;
                }
            }
        }

        /// <summary>
        /// 保存磁贴
        /// </summary>
        /// <param name="paramList"></param>
        public static void SaveMagnet(List<CMMagnetModel> paramList)
        {
            // Static pass-through to FunctionHelper that takes a list, so several tiles can be
            // saved in one call.
            FunctionHelper.SaveUserMagnets(paramList);
        }

        /// <summary>
        /// 删除磁贴
        /// </summary>
        /// <param name="paramList"></param>
        public static void DeleteMagnet(List<CMMagnetModel> paramList)
        {
            FunctionHelper.DeleteUserMagnets(paramList);
        }
    }
}
