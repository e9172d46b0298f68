// Stand-in for the bitmaps and image objects of the Patagames Pdfium.Net SDK (not served here), written from
// CyneLor's calls only. Pixels are held, read and encoded by SkiaSharp (which PDFtoImage brings); GetImage hands
// them to System.Drawing, which works on Windows only.
using SkiaSharp;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Patagames.Pdf.Net
{
    /// <summary>A 32-bit BGRA bitmap that pages are drawn into.</summary>
    public class PdfBitmap : IDisposable
    {
        internal readonly SKBitmap Skia;

        /// <summary>A bitmap of the size given, transparent at first; the fourth argument is unused.</summary>
        public PdfBitmap(int width, int height, bool useAlpha, bool unused = false)
            : this(new SKBitmap(width, height, SKColorType.Bgra8888, useAlpha ? SKAlphaType.Premul : SKAlphaType.Opaque))
        {
            Skia.Erase(SKColor.Empty);
        }

        internal PdfBitmap(SKBitmap bitmap) { Skia = bitmap; }

        public int Width => Skia.Width;

        public int Height => Skia.Height;

        public void FillRect(int left, int top, int width, int height, FS_COLOR color)
        {
            using (var canvas = new SKCanvas(Skia))
            using (var paint = new SKPaint { Color = new SKColor((byte)color.R, (byte)color.G, (byte)color.B, (byte)color.A), BlendMode = SKBlendMode.Src })
                canvas.DrawRect(left, top, width, height, paint);
        }

        /// <summary>A copy of the pixels as a System.Drawing image.</summary>
        public Image GetImage()
        {
            using (var view = new Bitmap(Width, Height, Skia.RowBytes, PixelFormat.Format32bppPArgb, Skia.GetPixels()))
                return new Bitmap(view);
        }

        public void Dispose() => Skia.Dispose();
    }

    public static class PdfBitmapExtension
    {
        /// <summary>Reads an image file (JPEG, PNG, BMP, GIF, WebP; what SkiaSharp decodes).</summary>
        public static PdfBitmap FromFile(string path)
        {
            using (var decoded = SKBitmap.Decode(path) ?? throw new ArgumentException("Cannot read the image " + path))
                return new PdfBitmap(decoded.Copy(SKColorType.Bgra8888));
        }
    }

    /// <summary>An image to put on a page (PageObjects.Add, then GenerateContent).</summary>
    public class PdfImageObject
    {
        private SKBitmap _pixels;
        private byte[] _encoded;

        /// <summary>Maps the unit square to the page, in points.</summary>
        public FS_MATRIX Matrix { get; set; }

        /// <summary>Takes a copy of the bitmap, placed at x, y at one point per pixel.</summary>
        public static PdfImageObject Create(PdfDocument document, PdfBitmap bitmap, float x, float y) =>
            new PdfImageObject { _pixels = bitmap.Skia.Copy(), Matrix = new FS_MATRIX(bitmap.Width, 0, 0, bitmap.Height, x, y) };

        public void EncodeAsJpeg(int quality) => _encoded = Encode(SKEncodedImageFormat.Jpeg, quality);

        /// <summary>Lossless; the number given is unused.</summary>
        public void EncodeAsPng(int level) => _encoded = Encode(SKEncodedImageFormat.Png, 100);

        /// <summary>The encoded image; lossless (PNG) unless EncodeAsJpeg was called.</summary>
        internal byte[] Data => _encoded ?? Encode(SKEncodedImageFormat.Png, 100);

        private byte[] Encode(SKEncodedImageFormat format, int quality)
        {
            using (var data = _pixels.Encode(format, quality))
                return data.ToArray();
        }
    }
}
