using System.Drawing;

namespace CommonModuleCustomTool.Plugin.MergeTest.Properties
{
    /// <summary>
    /// 资源：标签设计器中二维码位置的示意图（Resources\QRCode.png，空白占位图）
    /// </summary>
    internal class Resources
    {
        internal static Bitmap QRCode
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("CommonModuleCustomTool.Plugin.MergeTest.Resources.QRCode.png"))
                {
                    // The image is copied into a new Bitmap so it stays usable after the resource
                    // stream is disposed.
                    return new Bitmap(Image.FromStream(stream));
                }
            }
        }
    }
}
