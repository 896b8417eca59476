// Stands in for the device's camera/gallery app answering com.android.camera.action.CROP (no Mono.Android counterpart):
// cuts the middle square of the picture at the intent's data, scales it to outputX x outputY and writes it as JPEG to
// the "output" file; Ok when written, else Canceled (no picture there).
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.Host
{
    internal static class CameraCrop
    {
        internal const string Action = "com.android.camera.action.CROP";

        internal static Result Run(Intent intent)
        {
            var output = intent.GetParcelableExtra("output") as Android.Net.Uri;
            var source = intent.Data == null ? null : BitmapFactory.DecodeFile(intent.Data.Path, null);
            if (source == null || output == null)
                return Result.Canceled;
            using (source)
            {
                int side = Math.Min(source.Width, source.Height);
                using (var square = Bitmap.CreateBitmap(source, (source.Width - side) / 2, (source.Height - side) / 2, side, side))
                using (var scaled = Bitmap.CreateScaledBitmap(square, intent.GetIntExtra("outputX", side), intent.GetIntExtra("outputY", side), true))
                using (var file = File.Create(output.Path))
                    scaled.Compress(Bitmap.CompressFormat.Jpeg, 90, file);
            }
            return Result.Ok;
        }
    }
}
