using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torrolor.LANVATRA.Frame.AvalonDock;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.MainWindow.HomePage;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// 主窗口：菜单（DataCenterContext.Menus，按 Platform 分组）与文档区。
    /// 点击菜单（或首页磁贴）从插件目录加载 DllName，创建 ClassName（LayoutDocument 子类）作为文档打开，
    /// 设置 ContentId（MagnetID）和 Params，并在激活文档变化时更新 DataCenterContext.ActivePlugID。
    /// </summary>
    public class MainWindow : Window
    {
        private readonly Image logo = new Image { Width = 24, Height = 24, Margin = new Thickness(4, 0, 4, 0) };
        private readonly Menu mainMenu = new Menu { VerticalAlignment = VerticalAlignment.Center };
        private readonly LayoutDocumentPane documentPane = new LayoutDocumentPane();
        private readonly LayoutDocument homeDocument;
        private readonly MagnetBox magnetBox = new MagnetBox();

        /// <summary>
        /// 已打开的插件文档（菜单ID → 文档）
        /// </summary>
        private readonly Dictionary<string, LayoutDocument> openDocuments = new Dictionary<string, LayoutDocument>();

        private string logoImage;

        /// <summary>
        /// 主窗口关闭后执行（由登录视图模型设置）
        /// </summary>
        public Action ClosedFunc;

        public MainWindow()
        {
            Width = 1280;
            Height = 800;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowState = WindowState.Maximized;
            // ActivePlugID starts empty, which is also the home document's ContentId, so "nothing
            // active" and "home page active" read the same to plugins.
            Singleton<DataCenterContext>.Instance.ActivePlugID = string.Empty;
            // 打开时读取系统配置，缺失或损坏时提示
            Loaded += (sender, e) =>
            {
                var systemConfig = FunctionHelper.LoadSystemConfig();
                if (!systemConfig.Result)
                {
                    MessageLightDialog.ShowError(systemConfig.Message, "提示", MessageBoxButton.OK, false, this);
                }
            };

            var header = new DockPanel { Background = new SolidColorBrush(Color.FromRgb(0xF0, 0xF0, 0xF0)) };
            // The logo docks left, and the menu, added last, fills the remaining width of the
            // header.
            DockPanel.SetDock(logo, Dock.Left);
            header.Children.Add(logo);
            header.Children.Add(mainMenu);

            // The home page cannot be closed and has an empty ContentId, so activating it sets
            // ActivePlugID back to empty through Document_IsActiveChanged.
            homeDocument = new LayoutDocument { Title = "首页", CanClose = false, ContentId = string.Empty, Content = magnetBox };
            homeDocument.IsActiveChanged += Document_IsActiveChanged;
            documentPane.Children.Add(homeDocument);
            var layoutPanel = new LayoutPanel();
            layoutPanel.Children.Add(documentPane);
            var dockingManager = new DockingManager { Layout = new LayoutRoot { RootPanel = layoutPanel } };

            var root = new DockPanel();
            // The header docks at the top, and the docking manager, added last, fills the rest of
            // the window.
            DockPanel.SetDock(header, Dock.Top);
            root.Children.Add(header);
            root.Children.Add(dockingManager);
            Content = root;

            InitMenus();
            // ClosedFunc may be left null; then closing does nothing extra.
            Closed += (sender, e) => ClosedFunc?.Invoke();
            // 插件的全局热键只在主窗口激活时生效
            Activated += (sender, e) => Singleton<DataCenterContext>.Instance.MainWindowActivated = true;
            Deactivated += (sender, e) => Singleton<DataCenterContext>.Instance.MainWindowActivated = false;
        }

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string MianWindowTitle
        {
            get { return Title; }
            set { Title = value; }
        }

        /// <summary>
        /// Logo（pack URI，如 /Assembly;component/Resources/Winner.ico），同时作窗口图标
        /// </summary>
        public string LogoImage
        {
            get { return logoImage; }
            set
            {
                logoImage = value;
                // A blank path or a load error gives null, which clears the logo but leaves the
                // window icon as it was.
                ImageSource image = LoadImage(value);
                logo.Source = image;
                if (image != null)
                {
                    Icon = image;
                }
            }
        }

        private static ImageSource LoadImage(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            try
            {
                string uri = path.StartsWith("pack:", StringComparison.OrdinalIgnoreCase) ? path : "pack://application:,,," + path;
                return BitmapFrame.Create(new Uri(uri, UriKind.Absolute));
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 菜单与首页磁贴
        /// </summary>
        private void InitMenus()
        {
            // Null Menus is treated as an empty list, leaving only the system menu and no tiles.
            List<MenuInfo> menus = Singleton<DataCenterContext>.Instance.Menus ?? new List<MenuInfo>();
            // A null Platform groups with an empty one under "功能". Groups appear in the order
            // their first menu appears in the list.
            foreach (var group in menus.GroupBy(x => x.Platform ?? string.Empty))
            {
                var top = new MenuItem { Header = string.IsNullOrEmpty(group.Key) ? "功能" : group.Key };
                foreach (MenuInfo menu in group)
                {
                    var item = new MenuItem { Header = menu.MenuName, Tag = menu };
                    item.Click += (sender, e) => OpenMenu(menu);
                    top.Items.Add(item);
                }
                mainMenu.Items.Add(top);
            }

            // 系统：锁屏、关于
            var system = new MenuItem { Header = "系统" };
            var lockItem = new MenuItem { Header = "锁定" };
            lockItem.Click += (sender, e) => new LockWindow { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
            system.Items.Add(lockItem);
            var aboutItem = new MenuItem { Header = "关于" };
            aboutItem.Click += (sender, e) => ShowAbout();
            system.Items.Add(aboutItem);
            mainMenu.Items.Add(system);

            magnetBox.MagnetItems = menus.Select(x => new MagnetData { Id = x.MenuID, Title = x.MenuName, Image = x.ImageKey }).ToList();
            magnetBox.MagnetClick += sender =>
            {
                // The first menu with a matching MenuID is opened, so duplicate IDs all open the
                // first one.
                MenuInfo menu = menus.FirstOrDefault(x => x.MenuID == (sender as Magnet)?.Id);
                if (menu != null)
                {
                    OpenMenu(menu);
                }
            };
            try
            {
                magnetBox.InitMagnet();
            }
            catch (Exception ex)
            {
                // 磁贴读取失败不影响菜单使用
                LoggerHelper.DefaultLogger.Error(ex);
            }
        }

        private void ShowAbout()
        {
            var about = new About { Owner = this };
            // The image is loaded again from the stored path rather than reusing the header logo's
            // source.
            about.sysLogo.Source = LoadImage(logoImage);
            about.txtName.Text = Title;
            about.txtVersion.Text = Singleton<DataCenterContext>.Instance.Version;
            about.ShowDialog();
        }

        /// <summary>
        /// 打开菜单对应的插件文档；已打开的只激活
        /// </summary>
        public void OpenMenu(MenuInfo menu)
        {
            try
            {
                // A null MenuID is keyed as an empty string, so all menus without an ID share one
                // document slot.
                if (!openDocuments.TryGetValue(menu.MenuID ?? string.Empty, out LayoutDocument document))
                {
                    // DllName is appended to UserPluginsPath as is, with no separator added.
                    Assembly assembly = Assembly.LoadFrom(PathConstants.UserPluginsPath + menu.DllName);
                    // With throwOnError set, a missing class throws and reaches the catch instead
                    // of giving null.
                    Type type = assembly.GetType(menu.ClassName, true);
                    // A class that is not a LayoutDocument fails the cast here. Exceptions from
                    // its constructor arrive wrapped in TargetInvocationException.
                    document = (LayoutDocument)Activator.CreateInstance(type);
                    // ContentId 须在文档 Loaded 之前设置：插件以它为 MagnetID 和消息令牌
                    document.ContentId = Guid.NewGuid().ToString();
                    document.Params = menu.Params;
                    // A title the plugin set in its constructor is kept.
                    if (string.IsNullOrEmpty(document.Title))
                    {
                        document.Title = menu.MenuName;
                    }
                    document.IsActiveChanged += Document_IsActiveChanged;
                    // Removing the entry on close makes the next click create a fresh instance
                    // with a new ContentId. ActivePlugID is cleared only if it still names this
                    // document.
                    document.Closed += (sender, e) =>
                    {
                        openDocuments.Remove(menu.MenuID ?? string.Empty);
                        if (Singleton<DataCenterContext>.Instance.ActivePlugID == document.ContentId)
                        {
                            Singleton<DataCenterContext>.Instance.ActivePlugID = string.Empty;
                        }
                    };
                    openDocuments[menu.MenuID ?? string.Empty] = document;
                    documentPane.Children.Add(document);
                }
                // Every other document is cleared first so that only the target is left active.
                foreach (LayoutDocument other in documentPane.Children.Where(x => x != document))
                {
                    other.IsActive = false;
                }
                document.IsActive = true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                // Only the inner exception's message is shown for constructor failures, since the
                // wrapper's message is generic.
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                MessageLightDialog.ShowError("打开[" + menu.MenuName + "]失败：" + inner.Message, "提示", MessageBoxButton.OK, false, this);
            }
        }

        private void Document_IsActiveChanged(object sender, EventArgs e)
        {
            var document = (LayoutDocument)sender;
            // Losing activation changes nothing; the ID is replaced when another document
            // activates or cleared by the Closed handler.
            if (document.IsActive)
            {
                Singleton<DataCenterContext>.Instance.ActivePlugID = document.ContentId ?? string.Empty;
            }
        }
    }
}
