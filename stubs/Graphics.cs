// Stand-in for Mono.Android's Android.Graphics and Android.Media.ThumbnailUtils. Not Android:
// just what App2 and the stand-in host call, with the pixel work handed on to SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color OrangeRed => new Color(unchecked((int)0xFFFF4500));

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(unchecked((int)0xFF000000) | (red & 0xff) << 16 | (green & 0xff) << 8 | (blue & 0xff));
        }

        public int ToArgb()
        {
            return argb;
        }

        internal SKColor ToSKColor()
        {
            return new SKColor(unchecked((uint)argb));
        }
    }

    public class Rect
    {
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }

    public class Paint
    {
        private Style style = Style.Fill;

        public Color Color { get; set; } = Color.Black;
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }

        public void SetStyle(Style style)
        {
            this.style = style;
        }

        internal SKPaint ToSKPaint()
        {
            return new SKPaint
            {
                Color = Color.ToSKColor(),
                IsAntialias = AntiAlias,
                StrokeWidth = StrokeWidth,
                Style = style == Style.Stroke ? SKPaintStyle.Stroke : SKPaintStyle.Fill,
            };
        }

        public class Style
        {
            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();

            private Style()
            {
            }
        }
    }

    public class Bitmap
    {
        internal SKBitmap skBitmap;

        internal Bitmap(SKBitmap skBitmap)
        {
            this.skBitmap = skBitmap;
        }

        public int Width => skBitmap.Width;
        public int Height => skBitmap.Height;

        public int GetPixel(int x, int y)
        {
            return unchecked((int)(uint)skBitmap.GetPixel(x, y));
        }

        public void SetPixel(int x, int y, Color color)
        {
            // This stub has no mutability check; on Android, SetPixel throws on an immutable
            // bitmap, such as one from BitmapFactory.
            skBitmap.SetPixel(x, y, color.ToSKColor());
        }

        /// <summary>A copy of the area; as on Android it throws when the area is empty or leaves the source.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
                throw new ArgumentException($"area {x}, {y}, {width} x {height} is not inside the {source.Width} x {source.Height} bitmap");
            SKBitmap subset = new SKBitmap();
            source.skBitmap.ExtractSubset(subset, SKRectI.Create(x, y, width, height));
            // Always a copy; Android returns the source itself when it is immutable and the area
            // covers all of it.
            return new Bitmap(subset.Copy());
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            return skBitmap.Encode(stream, format.format, quality);
        }

        public void Recycle()
        {
            skBitmap.Dispose();
        }

        public class CompressFormat
        {
            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);

            internal readonly SKEncodedImageFormat format;

            private CompressFormat(SKEncodedImageFormat format)
            {
                this.format = format;
            }
        }
    }

    public static class BitmapFactory
    {
        /// <summary>Decodes PNG or JPEG; null when the data is no picture, as on Android.</summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            SKBitmap decoded = SKBitmap.Decode(stream);
            return decoded == null ? null : new Bitmap(decoded);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return DecodeStream(new MemoryStream(data, offset, length));
        }
    }

    public class Canvas
    {
        private readonly SKCanvas skCanvas;

        public Canvas(Bitmap bitmap)
        {
            skCanvas = new SKCanvas(bitmap.skBitmap);
        }

        public void DrawColor(Color color)
        {
            // Clear replaces the pixels; Android's DrawColor blends source-over, so a translucent
            // colour gives other pixels here.
            skCanvas.Clear(color.ToSKColor());
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            // The paint is ignored; Android applies its alpha and filtering.
            skCanvas.DrawBitmap(bitmap.skBitmap, left, top);
        }

        public void DrawRect(Rect rect, Paint paint)
        {
            using (SKPaint skPaint = paint.ToSKPaint())
                skCanvas.DrawRect(SKRect.Create(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top), skPaint);
        }
    }
}

namespace Android.Media
{
    using Android.Graphics;

    public static class ThumbnailUtils
    {
        /// <summary>Scales the source to cover width x height, then crops the centre, as Android does.</summary>
        public static Bitmap ExtractThumbnail(Bitmap source, int width, int height)
        {
            if (source == null)
                return null;
            float scale = Math.Max((float)width / source.Width, (float)height / source.Height);
            float scaledWidth = source.Width * scale;
            float scaledHeight = source.Height * scale;
            SKRect dest = SKRect.Create((width - scaledWidth) / 2, (height - scaledHeight) / 2, scaledWidth, scaledHeight);
            SKBitmap thumbnail = new SKBitmap(width, height);
            using (SKCanvas canvas = new SKCanvas(thumbnail))
            using (SKImage image = SKImage.FromBitmap(source.skBitmap))
                canvas.DrawImage(image, dest, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None), null);
            return new Bitmap(thumbnail);
        }
    }
}
