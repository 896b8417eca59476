// Stand-in for Universal Image Loader (nostra13, 1.8-era Xamarin binding): ImageLoader, its configuration and
// display options. DisplayImage fetches the URI (http(s), file://, drawable://), decodes it with BitmapFactory
// and sets it on the ImageView, calling the listener's started / complete / failed / cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Display;

namespace Com.Nostra13.Universalimageloader.Core
{
    public class ImageLoaderConfiguration : Java.Lang.Object
    {
        internal Context Context;

        public static ImageLoaderConfiguration CreateDefault(Context context)
        {
            return new ImageLoaderConfiguration { Context = context };
        }
    }

    public class DisplayImageOptions : Java.Lang.Object
    {
        internal bool CacheInMemory, CacheOnDisc;
        internal Bitmap.Config BitmapConfig;
        internal int DelayBeforeLoading, StubImage, ImageOnFail, ImageForEmptyUri;
        internal IBitmapDisplayer Displayer;

        public class Builder : Java.Lang.Object
        {
            readonly DisplayImageOptions o = new DisplayImageOptions();

            public Builder CacheInMemory(bool value) { o.CacheInMemory = value; return this; }
            public Builder CacheOnDisc(bool value) { o.CacheOnDisc = value; return this; }
            public Builder BitmapConfig(Bitmap.Config value) { o.BitmapConfig = value; return this; }
            public Builder DelayBeforeLoading(int ms) { o.DelayBeforeLoading = ms; return this; }
            public Builder Displayer(IBitmapDisplayer value) { o.Displayer = value; return this; }
            public Builder ShowStubImage(int resId) { o.StubImage = resId; return this; }
            public Builder ShowImageOnFail(int resId) { o.ImageOnFail = resId; return this; }
            public Builder ShowImageForEmptyUri(int resId) { o.ImageForEmptyUri = resId; return this; }
            public DisplayImageOptions Build() { return o; }
        }
    }

    public class ImageLoader : Java.Lang.Object
    {
        static readonly ImageLoader instance = new ImageLoader();
        static readonly HttpClient http = new HttpClient();
        /// <summary>
        /// This cache has no size limit, is keyed by the URI alone, and nothing here reads
        /// CacheOnDisc. Real UIL keeps a size-limited memory cache keyed by URI and target size,
        /// and writes to a disc cache when CacheOnDisc is set.
        /// </summary>
        readonly Dictionary<string, Bitmap> memoryCache = new Dictionary<string, Bitmap>();
        readonly ConditionalWeakTable<ImageView, string> shownUri = new ConditionalWeakTable<ImageView, string>();
        ImageLoaderConfiguration configuration;

        public static ImageLoader Instance { get { return instance; } }

        /// <summary>As UIL: a second Init is ignored.</summary>
        public void Init(ImageLoaderConfiguration config)
        {
            if (config == null)
                throw new ArgumentException("ImageLoader configuration can not be initialized with null");
            if (configuration == null)
                configuration = config;
        }

        public void DisplayImage(string uri, ImageView imageView, DisplayImageOptions options)
        {
            DisplayImage(uri, imageView, options, null);
        }

        public void DisplayImage(string uri, ImageView imageView, IImageLoadingListener listener)
        {
            DisplayImage(uri, imageView, null, listener);
        }

        public void DisplayImage(string uri, ImageView imageView, DisplayImageOptions options, IImageLoadingListener listener)
        {
            if (configuration == null)
                throw new InvalidOperationException("ImageLoader must be init with configuration before using");
            if (imageView == null)
                throw new ArgumentException("Wrong arguments were passed to DisplayImage() method (ImageView reference must not be null)");
            options = options ?? new DisplayImageOptions();
            shownUri.AddOrUpdate(imageView, uri ?? "");
            listener?.OnLoadingStarted(uri, imageView);
            if (string.IsNullOrEmpty(uri))
            {
                SetResource(imageView, options.ImageForEmptyUri);
                listener?.OnLoadingComplete(uri, imageView, null);
                return;
            }
            Bitmap cached;
            lock (memoryCache)
                memoryCache.TryGetValue(uri, out cached);
            if (cached != null)
            {
                Show(cached, imageView, options);
                listener?.OnLoadingComplete(uri, imageView, cached);
                return;
            }
            SetResource(imageView, options.StubImage);
            var ui = SynchronizationContext.Current;
            Task.Run(async () =>
            {
                Bitmap bitmap = null;
                FailReason fail = null;
                try
                {
                    if (options.DelayBeforeLoading > 0)
                        await Task.Delay(options.DelayBeforeLoading);
                    bitmap = await Load(uri, options);
                    if (bitmap == null)
                        fail = new FailReason(FailReason.FailType.DecodingError, null);
                }
                catch (Exception e)
                {
                    // Every exception is reported as IoError here, including the
                    // NotSupportedException for an unknown scheme. Real UIL tells other failures
                    // apart, such as OutOfMemory, and reports non-I/O errors as Unknown.
                    fail = new FailReason(FailReason.FailType.IoError, e);
                }
                if (bitmap != null && options.CacheInMemory)
                    lock (memoryCache)
                        memoryCache[uri] = bitmap;
                Action done = () =>
                {
                    string now;
                    if (!shownUri.TryGetValue(imageView, out now) || now != uri)
                    {
                        listener?.OnLoadingCancelled(uri, imageView);
                        return;
                    }
                    if (fail != null)
                    {
                        SetResource(imageView, options.ImageOnFail);
                        listener?.OnLoadingFailed(uri, imageView, fail);
                        return;
                    }
                    Show(bitmap, imageView, options);
                    listener?.OnLoadingComplete(uri, imageView, bitmap);
                };
                if (ui != null) ui.Post(_ => done(), null); else done();
            });
        }

        async Task<Bitmap> Load(string uri, DisplayImageOptions options)
        {
            if (uri.StartsWith("drawable://", StringComparison.Ordinal))
                return BitmapFactory.DecodeResource(configuration.Context.Resources, int.Parse(uri.Substring(11)));
            byte[] data;
            if (uri.StartsWith("file://", StringComparison.Ordinal))
                data = File.ReadAllBytes(uri.Substring(7));
            else if (uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                data = await http.GetByteArrayAsync(uri);
            else
                throw new NotSupportedException("UIL doesn't support scheme(protocol) by default [" + uri + "]");
            // This decodes the image at full size. Real UIL by default subsamples the image toward
            // the ImageView's size before showing it.
            return BitmapFactory.DecodeByteArray(data, 0, data.Length, new BitmapFactory.Options { InPreferredConfig = options.BitmapConfig });
        }

        static void Show(Bitmap bitmap, ImageView imageView, DisplayImageOptions options)
        {
            if (options.Displayer != null)
                options.Displayer.Display(bitmap, imageView);
            else
                imageView.SetImageBitmap(bitmap);
        }

        static void SetResource(ImageView imageView, int resId)
        {
            if (resId != 0)
                imageView.SetImageResource(resId);
        }
    }
}
