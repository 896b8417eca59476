// Stand-in for Xamarin.Mobile's Xamarin.Media (MediaPicker, MediaPickerActivity, MediaFile): the picker's UI is an
// activity that returns the picked or taken picture, which on this device is the file named by DEVICE_PICK_FILE
// (unset or missing: the user backed out, result Canceled). A taken picture is stored where the options name it.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Media
{
    public enum CameraDevice
    {
        Rear,
        Front,
    }

    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStream() { return File.OpenRead(Path); }

        public void Dispose() { }
    }

    public class MediaPicker
    {
        readonly Context context;

        public MediaPicker(Context context) { this.context = context; }

        /// <summary>
        /// Always true in this stub; Xamarin.Mobile's MediaPicker reports whether the device
        /// actually has a camera.
        /// </summary>
        public bool IsCameraAvailable { get { return true; } }

        public Intent GetPickPhotoUI()
        {
            return new Intent(context, typeof(MediaPickerActivity));
        }

        /// <summary>
        /// DefaultCamera is not read here because no camera is opened.
        /// </summary>
        public Intent GetTakePhotoUI(StoreCameraMediaOptions options)
        {
            var dir = System.IO.Path.Combine(context.GetExternalFilesDir("Pictures").AbsolutePath, options.Directory ?? "");
            var name = string.IsNullOrEmpty(options.Name) ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg" : options.Name;
            var intent = new Intent(context, typeof(MediaPickerActivity));
            intent.PutExtra(MediaPickerActivity.ExtraTakePath, System.IO.Path.Combine(dir, name));
            return intent;
        }
    }

    [Activity]
    public class MediaPickerActivity : Activity
    {
        internal const string ExtraTakePath = "path", ExtraResultPath = "MediaFile";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var picked = System.Environment.GetEnvironmentVariable("DEVICE_PICK_FILE");
            if (string.IsNullOrEmpty(picked) || !File.Exists(picked))
            {
                SetResult(Result.Canceled);
                Finish();
                return;
            }
            var path = Intent.GetStringExtra(ExtraTakePath);
            if (path == null)
                path = picked;
            else
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                File.Copy(picked, path, true);
            }
            var data = new Intent();
            data.PutExtra(ExtraResultPath, path);
            SetResult(Result.Ok, data);
            Finish();
        }
    }

    public static class MediaFileExtensions
    {
        public static Task<MediaFile> GetMediaFileExtraAsync(this Intent self, Context context)
        {
            var path = self.GetStringExtra(MediaPickerActivity.ExtraResultPath);
            if (path == null)
                throw new ArgumentException("Intent was not results from MediaPicker", "self");
            return Task.FromResult(new MediaFile(path));
        }
    }
}
