/*
 * Holds a fixed menu id and MagnetData, a data holder with an id, a title, an image and two flags.
 * Neither type has behaviour beyond storing values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torrolor.LANVATRA.Frame.Models.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Models.JSression;
using Torrolor.LANVATRA.Frame.Models.Helpers;
using DevExpress.Mvvm;


namespace Torrolor.LANVATRA.Frame.MainWindow
{
    public class MenuConst
    {
        /// <summary>
        /// Because this is a const, other assemblies compile the value 52 into their own code, so
        /// changing it requires rebuilding them.
        /// </summary>
        public const int CUSTOM_PANEL_MENU_ID = 52;
    }

    public class MagnetData
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Image { get; set; }

        public bool IsAssigned { get; set; }

        public bool IsSingleton { get; set; }
    }

}
