// Stand-in for Mono.Android's Android.Graphics Bitmap and BitmapFactory: decode, scale, crop and compress through SkiaSharp.
using System;
using System.IO;
using Android.Content.Res;
using Android.Runtime;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        SKBitmap native;

        internal Bitmap(SKBitmap native, Config config)
        {
            this.native = native;
            BitmapConfig = config ?? Config.Argb8888;
        }

        internal SKBitmap Native
        {
            get
            {
                if (native == null)
                    throw new ObjectDisposedException("Bitmap");
                return native;
            }
        }

        public int Width { get { return Native.Width; } }
        public int Height { get { return Native.Height; } }
        public Config BitmapConfig { get; }

        protected override void Dispose(bool disposing)
        {
            native?.Dispose();
            native = null;
            base.Dispose(disposing);
        }

        /// <summary>Writes the pixels to the stream in the format; quality (0-100) counts for JPEG and WEBP.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (quality < 0 || quality > 100)
                throw new ArgumentException("quality must be 0..100");
            using (var image = SKImage.FromBitmap(Native))
            using (var data = image.Encode(format.Encoded, quality))
            {
                if (data == null)
                    return false;
                data.SaveTo(stream);
                return true;
            }
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            // The pixels use SkiaSharp's default colour type whatever the config says. The config
            // is only recorded in BitmapConfig, while on Android an Rgb565 or Alpha8 bitmap stores
            // that pixel format.
            var bmp = new SKBitmap(width, height);
            bmp.Erase(SKColors.Transparent);
            return new Bitmap(bmp, config);
        }

        public static Bitmap CreateBitmap(Bitmap src)
        {
            // Always a new copy in this stub, while Android may hand back the same immutable
            // source bitmap when nothing would change.
            return new Bitmap(src.Native.Copy(), src.BitmapConfig);
        }

        /// <summary>A copy of the (x, y, width, height) part of the source; the part must lie inside it, as on Android.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            if (x < 0 || y < 0)
                throw new ArgumentException("x and y must be >= 0");
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            if (x + width > source.Width)
                throw new ArgumentException("x + width must be <= bitmap.width()");
            if (y + height > source.Height)
                throw new ArgumentException("y + height must be <= bitmap.height()");
            var part = new SKBitmap(width, height, source.Native.ColorType, source.Native.AlphaType);
            using (var canvas = new SKCanvas(part))
                canvas.DrawBitmap(source.Native, SKRect.Create(x, y, width, height), SKRect.Create(0, 0, width, height));
            return new Bitmap(part, source.BitmapConfig);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
                throw new ArgumentException("width and height must be > 0");
            var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
            var scaled = src.Native.Resize(new SKImageInfo(dstWidth, dstHeight, src.Native.ColorType, src.Native.AlphaType), sampling);
            return new Bitmap(scaled, src.BitmapConfig);
        }

        public sealed class Config : Java.Lang.Object
        {
            readonly string name;
            Config(string name) { this.name = name; }

            public static Config Alpha8 { get; } = new Config("ALPHA_8");
            public static Config Argb8888 { get; } = new Config("ARGB_8888");
            public static Config Rgb565 { get; } = new Config("RGB_565");

            public override string ToString() { return name; }
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            readonly string name;
            internal readonly SKEncodedImageFormat Encoded;
            CompressFormat(string name, SKEncodedImageFormat encoded) { this.name = name; Encoded = encoded; }

            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG", SKEncodedImageFormat.Jpeg);
            public static CompressFormat Png { get; } = new CompressFormat("PNG", SKEncodedImageFormat.Png);
            public static CompressFormat Webp { get; } = new CompressFormat("WEBP", SKEncodedImageFormat.Webp);

            public override string ToString() { return name; }
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>Null when the file is missing or not an image, as on Android.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            try
            {
                using (var stream = File.OpenRead(pathName))
                    return Decode(stream, opts);
            }
            catch (IOException) { return Fail(opts); }
            catch (UnauthorizedAccessException) { return Fail(opts); }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            if ((offset | length) < 0 || data.Length < offset + length)
                throw new IndexOutOfRangeException();
            using (var stream = new MemoryStream(data, offset, length, false))
                return Decode(stream, opts);
        }

        /// <summary>Decodes at 1/InSampleSize (rounded down to a power of 2, as Android does); bounds only with InJustDecodeBounds.</summary>
        static Bitmap Decode(Stream stream, Options opts)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            buffer.Position = 0;
            using (var codec = SKCodec.Create(buffer))
            {
                if (codec == null)
                    return Fail(opts);
                int sample = 1;
                if (opts != null)
                {
                    while (sample * 2 <= opts.InSampleSize)
                        sample *= 2;
                }
                int width = Math.Max(1, codec.Info.Width / sample), height = Math.Max(1, codec.Info.Height / sample);
                if (opts != null)
                {
                    opts.OutWidth = width;
                    opts.OutHeight = height;
                    if (opts.InJustDecodeBounds)
                        return null;
                }
                var full = SKBitmap.Decode(codec);
                if (full == null)
                    return Fail(opts);
                if (sample == 1)
                    return new Bitmap(full, opts?.InPreferredConfig);
                using (full)
                    return new Bitmap(full.Resize(new SKImageInfo(width, height, full.ColorType, full.AlphaType), new SKSamplingOptions(SKFilterMode.Linear)), opts?.InPreferredConfig);
            }
        }

        public static Bitmap DecodeResource(Resources res, int id) { return DecodeResource(res, id, null); }

        /// <summary>
        /// Decodes Resources/drawable*/&lt;name&gt;.png|jpg of the app when such a file was copied with it. The app's
        /// drawables are ids only here (no image files), so a drawable id without a file gives a 1x1 transparent
        /// bitmap; an id that names no drawable gives null, as on Android.
        /// </summary>
        public static Bitmap DecodeResource(Resources res, int id, Options opts)
        {
            var name = Android.Host.AppModel.ResourceName("Drawable", id);
            if (name == null)
                return Fail(opts);
            // The first file found in this fixed folder order is used and decoded at its own size.
            // Android picks the folder that best fits the display density and scales the bitmap
            // from that folder's density to the display's.
            foreach (var dir in new[] { "drawable", "drawable-hdpi", "drawable-xhdpi", "drawable-xxhdpi", "drawable-mdpi" })
                foreach (var ext in new[] { ".png", ".jpg" })
                {
                    var file = Android.Host.AppModel.FindFile("Resources", dir, name + ext);
                    if (file != null)
                        return DecodeFile(file, opts);
                }
            if (opts != null)
            {
                opts.OutWidth = opts.OutHeight = 1;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            return Bitmap.CreateBitmap(1, 1, opts?.InPreferredConfig ?? Bitmap.Config.Argb8888);
        }

        static Bitmap Fail(Options opts)
        {
            if (opts != null)
                opts.OutWidth = opts.OutHeight = -1;
            return null;
        }
    }
}
