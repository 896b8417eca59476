/*
 * Wraps the Universal Image Loader singleton so views can show remote images by short keys, local
 * files and drawable resources, and builds preset DisplayImageOptions for the app's screens. Each
 * remote Display method joins a key with a host from WebServiceManager through UrlContact,
 * sometimes adding a height and width suffix. It then hands the full URI to ImageLoader.Instance,
 * which loads the image into the ImageView. The Create methods only build options objects that
 * callers pass back into the Display methods. Init must run with a configuration before any
 * Display call. ImageConvertToJpg stands apart: it downsamples a local image file and saves it as
 * a JPEG.
 */
using Android.Graphics;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.Shared.Business;
using Obvono.Shared.HttpRemote;
using System;
using System.IO;

namespace com.solredex.controls
{
    public class XmImageLoader
    {
        /// <summary>
        /// Created when the type is first used and returned by XmInstance, so callers that go
        /// through XmInstance share one loader wrapper.
        /// </summary>
        private static XmImageLoader _instance = new XmImageLoader();
        /// <summary>
        /// Built on the first DisplayIcon call and then kept for the life of this instance.
        /// </summary>
        private DisplayImageOptions _iconOption;

        public static XmImageLoader XmInstance
        {
            get { return XmImageLoader._instance; }
        }

        //初始化的时候需要用到ImageLoader，不然会报异常
        public void Init(ImageLoaderConfiguration config)
        {
            ImageLoader.Instance.Init(config);
        }

        public void DisplayIcon(String icon, ImageView imageView, DisplayImageOptions options, int width, int height)
        {
            // The null check makes the builder run only on the first call; later calls reuse the
            // stored options.
            if (this._iconOption == null)
            {
                this._iconOption = new DisplayImageOptions.Builder()
                .CacheInMemory(true)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                .BitmapConfig(Bitmap.Config.Rgb565)
                .DelayBeforeLoading(20)
                .Build();
            }

            // Sized icon URI built from IconImageHost, width and height; an empty icon key gives
            // an empty string.
            String iconUrl = UrlContact(WebServiceManager.Instance.IconImageHost, icon, width, height);
            ImageLoader.Instance.DisplayImage(iconUrl, imageView, options);
        }

        /// <summary>
        /// Passes url unchanged, so it must already be a complete URI that the loader accepts.
        /// </summary>
        public void DisplayInternet(String url, ImageView imageView, DisplayImageOptions option)
        {
            ImageLoader.Instance.DisplayImage(url, imageView, option);
        }
        /// <summary>
        /// 显示头像
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageView"></param>
        /// <param name="options"></param>
        public void DisplayHeader(string url, ImageView imageView, DisplayImageOptions options)
        {
            // Unsized form: the URI is the head-image host followed by url, or empty when url is
            // null or empty.
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.HeadImageHost, url), imageView, options);
        }

        public void DisplayHeader(string url, ImageView imageView, DisplayImageOptions options, int sWidth, int sHeight)
        {
            String iconUrl;
            // A non-zero AppConfigConsts.GenelHeadImgWith overrides the caller's size: it goes
            // into both the height and the width of the suffix, and sWidth and sHeight are
            // ignored.
            if (AppConfigConsts.GenelHeadImgWith != 0)
            {
                iconUrl = UrlContact(WebServiceManager.Instance.HeadImageHost, url, AppConfigConsts.GenelHeadImgWith, AppConfigConsts.GenelHeadImgWith);
                ImageLoader.Instance.DisplayImage(iconUrl, imageView, options);
            }
            else
            {
                // The caller's sWidth and sHeight are used only when that setting is zero.
                iconUrl = UrlContact(WebServiceManager.Instance.HeadImageHost, url, sWidth, sHeight);
                ImageLoader.Instance.DisplayImage(iconUrl, imageView, options);
            }
        }

        /// <summary>
        /// 显示头像
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageView"></param>
        /// <param name="options"></param>
        /// <param name="listener"></param>
        public void DisplayHeader(string url, ImageView imageView, DisplayImageOptions options, Com.Nostra13.Universalimageloader.Core.Assist.IImageLoadingListener listener)
        {
            // Same URI as the unsized header overload; the listener gets the loader's started,
            // failed, completed and cancelled callbacks for this request.
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.HeadImageHost, url), imageView, options, listener);
        }
        /// <summary>
        /// 显示头像
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageView"></param>
        /// <param name="options"></param>
        /// <param name="listener"></param>
        public void DisplayHeader(string url, ImageView imageView, DisplayImageOptions options, Com.Nostra13.Universalimageloader.Core.Assist.IImageLoadingListener listener, int sWidth, int sHeight)
        {
            // Unlike the five-argument overload, this one always uses sWidth and sHeight and never
            // consults AppConfigConsts.GenelHeadImgWith.
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.HeadImageHost, url, sWidth, sHeight), imageView, options, listener);
        }

        /// <summary>
        /// Photos use PhotoImageHost; apart from the host, the photo overloads follow the header
        /// ones.
        /// </summary>
        public void DisplayPhoto(string url, ImageView imageView, DisplayImageOptions options)
        {
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.PhotoImageHost, url), imageView, options);
        }

        public void DisplayPhotoUp(String url, ImageView imageView, DisplayImageOptions options)
        {
            ImageLoader.Instance.DisplayImage("file://" + url, imageView, options);
        }

        public void DisplayPhotoDetail(String url, ImageView imageView, Com.Nostra13.Universalimageloader.Core.Assist.IImageLoadingListener listener)
        {
            // No DisplayImageOptions are passed here, so the loader uses the default options from
            // the configuration given to Init.
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.PhotoImageHost, url), imageView, listener);
        }
        /// <summary>
        /// 显示图片
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageView"></param>
        /// <param name="options"></param>
        public void DisplayPhoto(string url, ImageView imageView, DisplayImageOptions options, int sWidth, int sHeight)
        {
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.PhotoImageHost, url, sWidth, sHeight), imageView, options);
        }

        public void DisplayLocalChatPhoto(string p0, string taskId, ImageView imageView, DisplayImageOptions options)
        {
            // The cache file path comes from the media resource provider for p0 and taskId, with
            // 240 as its third argument, and is then loaded as a local file.
            var imgPath = Obvono.AndroidDriver.ComponentManager.MediaResProvider().TaskPhotoCacheFile(p0, taskId, 240);
            ImageLoader.Instance.DisplayImage("file://" + imgPath, imageView, options);
        }

        /// <summary>
        /// 显示图片，带回调
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageView"></param>
        /// <param name="options"></param>
        public void DisplayPhoto(string url, ImageView imageView, DisplayImageOptions options, Com.Nostra13.Universalimageloader.Core.Assist.IImageLoadingListener listener)
        {
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.PhotoImageHost, url), imageView, options, listener);
        }
        /// <summary>
        /// 显示图片，带回调，可设置图片宽高
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageView"></param>
        /// <param name="options"></param>
        public void DisplayPhoto(string url, ImageView imageView, DisplayImageOptions options, Com.Nostra13.Universalimageloader.Core.Assist.IImageLoadingListener listener, int sWidth, int sHeight)
        {
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.PhotoImageHost, url, sWidth, sHeight), imageView, options, listener);
        }

        public void DisplayZhengJian(string url, ImageView imageView, DisplayImageOptions options)
        {
            // The ZhengJian overloads follow the photo pattern but use ZhengJianHost as the base.
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.ZhengJianHost, url), imageView, options);
        }

        public void DisPlayZhengJian(int id, ImageView imageView, DisplayImageOptions options)
        {
            ImageLoader.Instance.DisplayImage(string.Format("drawable://{0}", id), imageView, options);
        }

        public void DisplayZhengJian(string url, ImageView imageView, DisplayImageOptions options, int sWidth, int sHeight)
        {
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.ZhengJianHost, url, sWidth, sHeight), imageView, options);
        }

        public void DisplayZhengJian(string url, ImageView imageView, DisplayImageOptions options, Com.Nostra13.Universalimageloader.Core.Assist.IImageLoadingListener listener)
        {
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.ZhengJianHost, url), imageView, options, listener);
        }

        public void DisplayZhengJian(string url, ImageView imageView, DisplayImageOptions options, Com.Nostra13.Universalimageloader.Core.Assist.IImageLoadingListener listener, int sWidth, int sHeight)
        {
            ImageLoader.Instance.DisplayImage(UrlContact(WebServiceManager.Instance.ZhengJianHost, url, sWidth, sHeight), imageView, options, listener);
        }

        /// <summary>
        /// Joins host and key with no separator, so any slash must already be part of host or p0;
        /// for example, host "h/" and "x.jpg" give "h/x.jpg".
        /// </summary>
        private static String UrlContact(string host, string p0)
        {
            // A null or empty key yields an empty string rather than the bare host, so the loader
            // receives an empty URI.
            if (string.IsNullOrEmpty(p0)) return string.Empty;
            return host + p0;
        }
        private static String UrlContact(string host, string p0, int sWidth, int sHeight)
        {
            if (string.IsNullOrEmpty(p0)) return string.Empty;
            // The suffix puts height before width: p0 "x.jpg" with sWidth 100 and sHeight 200
            // gives host + "x.jpg@200h_100w_1e_1c".
            return string.Format("{0}{1}@{2}h_{3}w_1e_1c", host, p0, sHeight, sWidth);
        }
        /// <summary>
        /// 附近任务游戏里显示头像
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateNearByTaskHeaderOption(int defaultimg,int runder)
        {
            // Returns a new options object on each call, so a caller that wants to reuse one
            // should keep it. The settings match CreateNearByTaskHeaderOptionUser and
            // CreateNearByTaskDetailHeaderOption exactly: defaultimg for all three placeholder
            // cases, memory and disk caching, and a 50 ms delay.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                    .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.RoundedBitmapDisplayer(runder))// 设置图片的显示圆角，加载图片为方形
                    .ShowStubImage(defaultimg) //设置图片在下载期间显示的图片
                    .ShowImageOnFail(defaultimg)  //设置图片加载／解码过程中错误时候显示的图片
                    .ShowImageForEmptyUri(defaultimg)//设置图片Uri为空或是错误的时候显示的图片
                    .CacheInMemory(true)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                    .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .DelayBeforeLoading(50)
                    .Build();
            return options;
        }

        /// <summary>
        /// 活动，个人主页等显示头像
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateClassyOption(int defaultimg, int rounder)
        {
            // Same as the nearby header options except that memory caching is off and the delay is
            // 20 ms.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                    .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.RoundedBitmapDisplayer(rounder))// 设置图片的显示圆角，加载图片为方形
                    .ShowStubImage(defaultimg) //设置图片在下载期间显示的图片
                    .ShowImageOnFail(defaultimg)  //设置图片加载／解码过程中错误时候显示的图片
                    .ShowImageForEmptyUri(defaultimg)//设置图片Uri为空或是错误的时候显示的图片
                    .CacheInMemory(false)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                    .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .DelayBeforeLoading(20)
                    .Build();
            return options;
        }

        /// <summary>
        /// 附近任务人物显示头像
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateNearByTaskHeaderOptionUser(int defaultimg,int runder)
        {
			// The builder settings are identical to those of CreateNearByTaskHeaderOption.
			DisplayImageOptions options = new DisplayImageOptions.Builder()
		             .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.RoundedBitmapDisplayer(runder))// 设置图片的显示圆角，加载图片为方形
		             .ShowStubImage(defaultimg) //设置图片在下载期间显示的图片
		             .ShowImageOnFail(defaultimg)  //设置图片加载／解码过程中错误时候显示的图片
		             .ShowImageForEmptyUri(defaultimg)//设置图片Uri为空或是错误的时候显示的图片
		             .CacheInMemory(true)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
		             .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
		             .BitmapConfig(Bitmap.Config.Rgb565)
		             .DelayBeforeLoading(50)
		             .Build();
			return options;
        }
        /// <summary>
        /// 附近任务游戏里显示图片
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateNearByTaskImage(int defaultimg)
        {
            // No rounded displayer is set, so images show with the default displayer; memory
            // caching is off and loading waits 100 ms.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                    .ShowStubImage(defaultimg) //设置图片在下载期间显示的图片
                    .ShowImageOnFail(defaultimg)  //设置图片加载／解码过程中错误时候显示的图片
                    .ShowImageForEmptyUri(defaultimg)//设置图片Uri为空或是错误的时候显示的图片
                    .CacheInMemory(false)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                    .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .DelayBeforeLoading(100)
                    .Build();
            return options;
        }

        /// <summary>
        /// Rounded like the header presets, but memory caching is off and the delay is 100 ms, the
        /// same timing as CreateNearByTaskImage.
        /// </summary>
        public DisplayImageOptions CreateImageWall(int defaultimg, int rounder)
        {
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                    .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.RoundedBitmapDisplayer(rounder))// 设置图片的显示圆角，加载图片为方形
                    .ShowStubImage(defaultimg) //设置图片在下载期间显示的图片
                    .ShowImageOnFail(defaultimg)  //设置图片加载／解码过程中错误时候显示的图片
                    .ShowImageForEmptyUri(defaultimg)//设置图片Uri为空或是错误的时候显示的图片
                    .CacheInMemory(false)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                    .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .DelayBeforeLoading(100)
                    .Build();
            return options;
        }

        /// <summary>
        /// 附近任务游戏里显示图片,加载到内存中
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateNearByTaskBigImage()
        {
            // Sets no stub, failure or empty-URI image, and memory caching is off here, so only
            // the disk cache is used.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                    .CacheInMemory(false)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                    .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .DelayBeforeLoading(50)
                    .Build();
            return options;
        }

        /// <summary>
        /// 任务详情中显示任务发起人头像
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateNearByTaskDetailHeaderOption(int defaultimg, int rounder)
        {
            // The settings are identical to CreateNearByTaskHeaderOption.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                    .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.RoundedBitmapDisplayer(rounder))// 设置图片的显示圆角，加载图片为方形
                    .ShowStubImage(defaultimg) //设置图片在下载期间显示的图片
                    .ShowImageOnFail(defaultimg)  //设置图片加载／解码过程中错误时候显示的图片
                    .ShowImageForEmptyUri(defaultimg)//设置图片Uri为空或是错误的时候显示的图片
                    .CacheInMemory(true)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                    .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .DelayBeforeLoading(50)
                    .Build();
            return options;
        }

        /// <summary>
        /// 任务详情中显示任务发起人图片
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateNearByTaskDetailImage(int defaultimg)
        {
            // Not rounded; it uses defaultimg for all three placeholder cases, no memory cache and
            // a 50 ms delay.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                    .ShowStubImage(defaultimg)//设置图片在下载期间显示的图片
                    .ShowImageOnFail(defaultimg)  //设置图片加载／解码过程中错误时候显示的图片
                    .ShowImageForEmptyUri(defaultimg)//设置图片Uri为空或是错误的时候显示的图片
                    .CacheInMemory(false)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                    .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .DelayBeforeLoading(50)
                    .Build();
            return options;
        }
        /// <summary>
        /// 帮我点菜图片缓存设置
        /// </summary>
        /// <returns></returns>
        public DisplayImageOptions CreateHelpMeImg()
        {
            // Both caches are off, so nothing is kept between displays of the same image.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                .CacheInMemory(false)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                .CacheOnDisc(false)//设置为true 会消耗磁盘空间，默认为false
                .BitmapConfig(Bitmap.Config.Rgb565)
                .DelayBeforeLoading(50)
                .Build();
            return options;
        }

        /// <summary>
        /// 聊天室中的用户头像
        /// </summary>
        /// <param name="rounder"></param>
        /// <returns></returns>
        public DisplayImageOptions CreateRoomUserCardBg(int rounder)
        {
            // Sets no placeholder images at all, and it is the only rounded preset here that takes
            // just a radius.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.RoundedBitmapDisplayer(rounder))// 设置图片的显示圆角，加载图片为方形
                .CacheInMemory(true)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                .BitmapConfig(Bitmap.Config.Rgb565)
                .DelayBeforeLoading(50)
                .Build();
            return options;
        }

        public DisplayImageOptions CreateChatImage(int defaultimg, int rounder)
        {
            // Only the loading stub is set; no failure image, no empty-URI image and no loading
            // delay are configured.
            DisplayImageOptions options = new DisplayImageOptions.Builder()
                .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.RoundedBitmapDisplayer(rounder))// 设置图片的显示圆角，加载图片为方形
                .ShowStubImage(defaultimg) //设置图片在下载期间显示的图片
                .CacheInMemory(false)//设置为true 会消耗大量内存（每张图片消耗大概2M内存），默认为false
                .CacheOnDisc(true)//设置为true 会消耗磁盘空间，默认为false
                .BitmapConfig(Bitmap.Config.Rgb565)
                .Build();
            return options;
        }

        /// <summary>
        /// Decodes sourceFile at an integer sample factor derived from maxSidePix, writes it as a
        /// JPEG to saveFile, and returns false when decoding fails or otherwise the result of
        /// Compress.
        /// </summary>
        public bool ImageConvertToJpg(string sourceFile, string saveFile, int maxSidePix = 1280, bool forWidth = false)
        {
            //Measure
            BitmapFactory.Options o = new BitmapFactory.Options();
            // The first pass reads only the dimensions into OutWidth and OutHeight without
            // allocating pixels, so the bitmap it returns is not a usable image.
            o.InJustDecodeBounds = true;
            var bitmap = BitmapFactory.DecodeFile(sourceFile, o);
            //Decode with inSampleSize
            o.InJustDecodeBounds = false;
            var width = o.OutWidth;
            var height = o.OutHeight;
            // The factor comes from integer division, so an image shrinks only once a side reaches
            // twice the limit: width 3000 with limit 1280 gives 2, while 2500 gives 1 and stays
            // full size. Android's decoder also rounds the factor down to a power of two, so 3
            // acts as 2.
            int sampleSize = 1;
            if (!forWidth)
            {
                // Without forWidth the longer side decides; a square image takes the height
                // branch, which gives the same result.
                if (width > height)
                {
                    if (width > maxSidePix) sampleSize = width / maxSidePix;
                }
                else
                {
                    if (height > maxSidePix) sampleSize = height / maxSidePix;
                }
            }
            else
            {
                // With forWidth only the width is checked, so a tall image within the width limit
                // is decoded at full size.
                if (width > maxSidePix) sampleSize = width / maxSidePix;
                else sampleSize = 1;
            }
            // A negative maxSidePix makes the quotient negative, and this line resets it to 1; a
            // zero maxSidePix would already have thrown on the division.
            if (sampleSize <= 0) sampleSize = 1;
            o.InSampleSize = sampleSize;
            // The second pass decodes the actual pixels at the chosen factor.
            bitmap = BitmapFactory.DecodeFile(sourceFile, o);
            // A missing or undecodable file stops here, before any directory or output file is
            // created.
            if (bitmap == null) return false;

            // The target folder is created first so that the stream can open a path in a new
            // directory.
            var direc = Path.GetDirectoryName(saveFile);
            if (!Directory.Exists(direc))
            {
                Directory.CreateDirectory(direc);
            }
            // FileMode.CreateNew throws an IOException if saveFile already exists, so callers need
            // a fresh path.
            using (var fileStream = new FileStream(saveFile, FileMode.CreateNew))
            {
                // JPEG quality is 80 out of 100; the bitmap is disposed before returning, and the
                // using block closes the stream after res is computed.
                var res = bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, fileStream);
                bitmap.Dispose();
                return res;
            }
        }
    }
}
