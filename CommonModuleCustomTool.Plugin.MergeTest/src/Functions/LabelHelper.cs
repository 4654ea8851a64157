/*
 * Supports the label-printing view. It validates text-box input, converts GDI bitmaps for WPF
 * display, attaches drag behaviour to designer elements, and loads the stored auto-print flag.
 * DrawLabelPage renders a label template for the controller whose IP matches
 * GlobalInstance.IPCControler: text fields with device values, a QR code built from the activation
 * code, images loaded from files, and filled lines. The millimetre/pixel converters scale between
 * physical label sizes and screen pixels using the DPI reported for a given control's window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Interactivity;
using Microsoft.Expression.Interactivity.Layout;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Utility;
using System.Windows.Forms;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.DataCenter;
using CommonModuleCustomTool.Plugin.MergeTest.ViewModels;
using System.Text.RegularExpressions;
using System.Drawing;
using Torrolor.LANVATRA.Frame.Models;
using System.Drawing.Imaging;
using Zen.Barcode;

using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;
namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class LabelHelper
    {
        #region Property
        public LabelHelper(string magnetId)
        {
            MagnetID = magnetId;
        }
        /// <summary>
        /// 全局Function
        /// </summary>
        public GlobalUnit GlobalFunction => MagnetID.GetInstance<GlobalUnit>();
        /// <summary>
        /// 全局数据实例
        /// </summary>
        public Global GlobalInstance => MagnetID.GetInstance<Global>();
        /// <summary>
        /// FunctionHelper
        /// </summary>
        public FunctionHelper FunctionHelperInstance => MagnetID.GetInstance<FunctionHelper>();
        /// <summary>
        /// DeviceHelper
        /// </summary>
        public DeviceHelper DeviceHelperInstance => MagnetID.GetInstance<DeviceHelper>();
        /// <summary>
        /// ThreadHelper
        /// </summary>
        public ThreadHelper ThreadHelperInstance => MagnetID.GetInstance<ThreadHelper>();
        /// <summary>
        /// MagnetId
        /// </summary>
        public string MagnetID { get; private set; }
        #endregion Property
        #region DLL
        /// <summary>
        /// SetLastError lets the no-argument Win32Exception below pick up the error code from a
        /// failed DeleteObject.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(System.IntPtr hObject);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int Index);
        #endregion DLL
        #region Func

        /// <summary>
        /// 检查WPF_TextBoxControl的信息是否合法
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public SResultModel<string> Check_textBoxControlInfo(TextBox textBoxValue, string name, string regex = "")
        {
            var value = new SResultModel<string>
            {
                Result = true,
            };
            // Whitespace-only input counts as empty; the returned model starts with Result true,
            // and SetError records the message.
            if (string.IsNullOrEmpty(textBoxValue.Text.Trim()))
            {
                value.SetError($"\"{name}\"一栏，不能为空.");
                return value;
            }

            if (!string.IsNullOrEmpty(regex))
            {
                // Match succeeds if the pattern occurs anywhere in the trimmed text, so an
                // unanchored pattern such as \d+ accepts "ab1". Anchor it with ^...$ to require a
                // full match.
                Regex r = new Regex(regex);
                Match m = r.Match(textBoxValue.Text.Trim());
                if (!m.Success)
                {
                    value.SetError($"\"{name}\"一栏， 填写有错误, 请修改.");
                }
            }

            return value;
        }

        /// <summary>
        /// 把Bitmap转为ImageSource
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public System.Windows.Media.ImageSource ChangeBitmapToImageSource(Bitmap bitmap)
        {
            // GetHbitmap creates a new GDI handle that the managed Bitmap does not own, so it must
            // be released with DeleteObject once WPF has built its own copy.
            IntPtr hBitmap = bitmap.GetHbitmap();
             ImageSource dest = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
            hBitmap,
             IntPtr.Zero,
             System.Windows.Int32Rect.Empty,
             BitmapSizeOptions.FromEmptyOptions()
             );
            // A failed release throws and discards the converted image, instead of letting the
            // handle leak silently.
            if (!DeleteObject(hBitmap))
            {
                throw new System.ComponentModel.Win32Exception();
            }
            return dest;
        }

        /// <summary>
        /// 添加拖动的行为
        /// </summary>
        /// <param name="control"></param>
        public void AddDragBehaviors(System.Windows.DependencyObject control)
        {
            // Each call adds another drag behaviour to the element's behaviour collection.
            // ConstrainToParentBounds keeps dragged elements inside their container.
            var behaviorCollection = Interaction.GetBehaviors(control);
            var drag = new MouseDragElementBehavior()
            {
                ConstrainToParentBounds = true,
            };
            behaviorCollection.Add(drag);
        }

        /// <summary>
        /// 读取自动打印参数
        /// </summary>
        public void GetAutoPrintInfo()
        {
            var repositoryName = "CMGodData";
            // The storage key includes MagnetID, so each instance reads its own saved label-print
            // form.
            var GuidKey = $"Form_LabelPrint_{MagnetID}";
            try
            {
                var fetchDataRes =
                    LocalDataManager.FetchData<List<KeyValueModel>>(repositoryName, GuidKey);
                // The flag is assigned on the UI thread; a missing cbAutoPrint key gives false.
                this.WPFDispatcherInvoke(() =>
                {
                    GlobalInstance.IsAutoPrint = Convert.ToBoolean(fetchDataRes.Where(x => x.Key.Equals("cbAutoPrint")).FirstOrDefault()?.Value);
                });
            }
            catch (Exception)
            {
                // A failed fetch sets the flag to false directly, without going through the
                // dispatcher.
                GlobalInstance.IsAutoPrint = false;
            }
        }

        /// <summary>
        /// 画出当前测试设备（GlobalInstance.IPCControler）的标签页：型号、SN、MAC、激活码和二维码按模板填写
        /// </summary>
        public void DrawLabelPage(Graphics graphics, LabelInfo labelInfo)
        {
            foreach (var item in labelInfo.LabelInfos)
            {
                // The controller is looked up again for every template item with a case-sensitive
                // IP match. A miss stops the whole page, so items after it are not drawn.
                var controler = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(GlobalInstance.IPCControler.IP)).FirstOrDefault();

                if (controler == null)
                {
                    return;
                }
                // The activation code is derived from the controller's serial number and is used
                // both by the activation-code label and by the QR image.
                var activecode = Torrolor.LANVATRA.Frame.Utility.Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.GetActiveCode(controler.SerialNumber);
                if (item.ControlType == Model.ControlType.Label)
                {
                    string v = item.Value;
                    // These four keys get a fixed prefix plus live device data; any other label
                    // key prints the template's own Value unchanged.
                    switch (item.Key)
                    {
                        case "lblDeviceName":
                            v = "型号：" + controler.DeviceName;
                            break;
                        case "lblSN":
                            v = "SN：" + controler.SerialNumber;
                            break;
                        case "lblMAC":
                            v = "MAC：" + controler.Mac;
                            break;
                        case "lblActiveCode":
                            v = "激活码：" + activecode;
                            break;
                    }
                    // Text is drawn in black Arial at the item's font size, with X and Y as the
                    // top-left position in page units.
                    graphics.DrawString(v, new Font(new System.Drawing.FontFamily("Arial"), item.FontSize), System.Drawing.Brushes.Black, item.X, item.Y);
                }
                else if (item.ControlType == Model.ControlType.Image)
                {
                    System.Drawing.Image image = null;
                    string iptext = activecode;
                    // Only the item keyed pb_QRCode is generated; every other image item is read
                    // from the file path stored in its Value.
                    if (item.Key.Equals("pb_QRCode"))
                    {
                        if (labelInfo.IsDownloadApp)
                        {
                            var chinainstall = "http://cn.app-download.example/QRCode.html?";
                            var oversea = "http://global.app-download.example/QRCode.html?";
                            // When a download link is wanted, AreaType "国内" selects the first
                            // fixed page prefix and any other value selects the second. The
                            // activation code is appended as the query, and without a download
                            // link the QR encodes the bare code.
                            iptext = labelInfo.AreaType.Equals("国内") ? chinainstall + activecode : oversea + activecode;
                        }
                        // The item width is converted to an integer and passed to the QR drawer,
                        // then the result is stretched to the item's box by DrawImage.
                        image = Zen.Barcode.BarcodeDrawFactory.CodeQr.Draw(iptext, Convert.ToInt32(item.Width));
                    }
                    else
                    {
                        // Throws if the path in Value does not exist or is not an image; nothing
                        // in this method catches it.
                        image = System.Drawing.Image.FromFile(item.Value);
                    }
                    graphics.DrawImage(image, item.X, item.Y, item.Width, item.Height);
                }
                else if (item.ControlType == Model.ControlType.Line)
                {
                    // Line items are drawn as solid black rectangles, so a 1-unit height gives a
                    // horizontal rule.
                    graphics.FillRectangle(System.Drawing.Brushes.Black, item.X, item.Y, item.Width, item.Height);
                }
            }
        }

        /// <summary>
        ///毫米 转为像素, 用于打印
        /// </summary>
        /// <param name="p">PrintPage control</param>
        /// <param name="length"></param>
        /// <returns></returns>
        public double MillimetersToPixelsWidth(Control p, double length)
        {
            var curDispGrap = Graphics.FromHwnd(p.Handle);
            // 25.4 mm make one inch, so at 96 DPI a 10 mm length becomes 10 × 96 / 25.4 ≈ 37.8 px.
            // The DPI is taken from a Graphics created on the control's window handle.
            return length * curDispGrap.DpiX / 25.4;
        }

        /// <summary>
        /// 毫米 转为像素, 用于打印
        /// </summary>
        /// <param name="p">PrintPage control</param>
        /// <param name="length"></param>
        /// <returns></returns>
        public double MillimetersToPixelsHeight(Control p, double length)
        {
            var curDispGrap = Graphics.FromHwnd(p.Handle);
            return length * curDispGrap.DpiY / 25.4;
        }

        /// <summary>
        /// 像素转为毫米
        /// </summary>
        /// <param name="p">PrintPage control</param>
        /// <param name="length"></param>
        /// <returns></returns>
        public double PixelsToMillimetersWidth(Control p, double length)
        {
            var curDispGrap = Graphics.FromHwnd(p.Handle);
            // This is the inverse of the width conversion: at 96 DPI, 96 px × 25.4 / 96 = 25.4 mm.
            return length * 25.4 / curDispGrap.DpiX;
        }

        /// <summary>
        /// 像素转为毫米
        /// </summary>
        /// <param name="p">PrintPage control</param>
        /// <param name="length"></param>
        /// <returns></returns>
        public double PixelsToMillimetersHeight(Control p, double length)
        {
            var curDispGrap = Graphics.FromHwnd(p.Handle);
            return length * 25.4 / curDispGrap.DpiY;
        }
        #endregion
    }
}
