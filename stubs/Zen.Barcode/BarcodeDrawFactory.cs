// Stand-in for Zen.Barcode (BarcodeDrawFactory.CodeQr.Draw), which NuGet does not serve.
// Only the QR draw call the label printing code makes; the image is a real QR code made by ZXing.Net.
using System;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Zen.Barcode
{
    /// <summary>
    /// Entry point of the barcode renderers; the callers use only the QR code one.
    /// </summary>
    public static class BarcodeDrawFactory
    {
        public static CodeQrBarcodeDraw CodeQr { get; } = new CodeQrBarcodeDraw();
    }

    /// <summary>
    /// Draws a QR code. The size argument is the wanted edge in pixels; the code is never drawn
    /// smaller than one pixel per module.
    /// </summary>
    public class CodeQrBarcodeDraw
    {
        public Image Draw(string text, int size)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    Width = Math.Max(size, 1),
                    Height = Math.Max(size, 1),
                    Margin = 1,
                    CharacterSet = "UTF-8"
                }
            };
            return writer.Write(text);
        }
    }
}
