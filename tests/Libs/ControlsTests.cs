/*
 * Tests run on a device and cover three areas: JPEG conversion, playing voice clips and recording
 * audio. MakeJpeg and Bounds create source JPEGs and read back their sizes for the conversion
 * tests. RecordLog collects recorder callbacks under a lock, and WaitFor polls until a callback
 * shows up. The audio tests call AppHost.Boot before they touch the player, the recorder or the
 * cache providers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using com.solredex.controls;
using Obvono.AndroidDriver;
using Obvono.PlatformComponent;
using Xunit;

namespace Obvono.Tests.Libs
{
    /// <summary>
    /// xUnit does not run test classes in the same named collection in parallel with one another.
    /// </summary>
    [Collection("Device")]
    public class ControlsTests
    {
        /// <summary>
        /// Writes a blank ARGB bitmap as a quality-90 JPEG to a fresh temp path and fails the test
        /// if compression fails. The file is left on disk.
        /// </summary>
        static string MakeJpeg(int width, int height)
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "src-" + Guid.NewGuid().ToString("N") + ".jpg");
            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            using (var file = File.Create(path))
                Assert.True(bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, file));
            return path;
        }

        static BitmapFactory.Options Bounds(string path)
        {
            // InJustDecodeBounds makes DecodeFile fill only OutWidth and OutHeight from the
            // header, without decoding any pixels.
            var o = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(path, o);
            return o;
        }

        /// <summary>
        /// In the cases, 2560x1280 with max 1280 by longer side gives 1280x640. With 640x1920, max
        /// 320 and forWidth set, the width becomes 320 and the height 960. 800x600 under max 1280
        /// keeps its size.
        /// </summary>
        [Theory]
        [InlineData(2560, 1280, 1280, false, 1280, 640)]
        [InlineData(1280, 2560, 1280, false, 640, 1280)]
        [InlineData(640, 1920, 320, true, 320, 960)]
        [InlineData(800, 600, 1280, false, 800, 600)]
        public void ImageConvertToJpg_writes_a_jpeg_scaled_to_the_asked_size(int w, int h, int maxSide, bool forWidth, int outW, int outH)
        {
            var src = MakeJpeg(w, h);
            // The output sits in a new subfolder that does not exist yet, so the conversion must
            // create the folder itself.
            var dst = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), "out.jpg");

            Assert.True(XmImageLoader.XmInstance.ImageConvertToJpg(src, dst, maxSide, forWidth));

            var o = Bounds(dst);
            Assert.Equal(outW, o.OutWidth);
            Assert.Equal(outH, o.OutHeight);
            // Every JPEG starts with the bytes FF D8, the start-of-image marker.
            var head = File.ReadAllBytes(dst).Take(2).ToArray();
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, head);
        }

        [Fact]
        public void ImageConvertToJpg_refuses_a_file_that_is_no_picture()
        {
            var src = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(src, "not a picture");
            var dst = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), "out.jpg");

            // Calls the overload without size arguments. Text input must make it return false.
            Assert.False(XmImageLoader.XmInstance.ImageConvertToJpg(src, dst));
            // A failed conversion must not leave a partial output file behind.
            Assert.False(File.Exists(dst));
        }

        class RecordLog : IRecordStateChanged
        {
            public readonly List<Tuple<RecordState, object, FileAttribute>> Reports = new List<Tuple<RecordState, object, FileAttribute>>();

            /// <summary>
            /// Callbacks can arrive from other threads while the test reads the list, so adding
            /// takes the lock.
            /// </summary>
            public void ReportState(FileAttribute p0, RecordState state, object sateValue)
            {
                lock (Reports)
                    Reports.Add(Tuple.Create(state, sateValue, p0));
            }

            /// <summary>
            /// Returns a copy made under the lock, so the test can enumerate it while new reports
            /// keep arriving.
            /// </summary>
            public List<Tuple<RecordState, object, FileAttribute>> Snapshot()
            {
                lock (Reports)
                    return Reports.ToList();
            }

            public void Dispose() { }
        }

        /// <summary>
        /// Checks the condition every 20 ms and returns false once the deadline passes.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = Environment.TickCount64 + timeoutMs;
            while (!condition())
            {
                if (Environment.TickCount64 > end)
                    return false;
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        [Fact]
        public void XmAudioPlayer_plays_a_clip_asked_for_while_another_still_prepares()
        {
            AppHost.Boot();
            foreach (var clip in new[] { "first.amr", "second.amr" })
                File.WriteAllBytes(ComponentManager.MediaResProvider().TaskLocalVoiceCacheFile(clip, "clips"), new byte[16]);
            var states = new System.Collections.Concurrent.ConcurrentQueue<AudioState>();
            Action<string, AudioState, object> heard = (clip, state, value) => states.Enqueue(state);
            var player = XmAudioPlayer.Instance;
            player.AudioStateChanged += heard;
            try
            {
                // Both PlayVoice calls run back to back in one device call, so the second request
                // arrives while the first clip is still preparing.
                var second = Android.Host.Device.Run(() =>
                {
                    player.PlayVoice("first.amr", null, "clips");
                    player.PlayVoice("second.amr", null, "clips");
                    return player.GetState("second.amr");
                });
                Assert.Equal(AudioState.Preparing, second);
                // If the wait fails, the message lists every state heard so far.
                Assert.True(WaitFor(() => states.Contains(AudioState.Start)), string.Join(",", states));
                Assert.DoesNotContain(AudioState.Error, states);
            }
            finally
            {
                player.AudioStateChanged -= heard;
            }
        }

        [Fact]
        public void XmAudioRecorder_records_to_the_provider_file_and_reports_states_in_order()
        {
            AppHost.Boot();
            var log = new RecordLog();
            using (var recorder = new XmAudioRecorder(log))
            {
                recorder.StartRecord(60);
                // Waits for the Recording report whose value is 1 before stopping, so at least one
                // second has been recorded.
                Assert.True(WaitFor(() => log.Snapshot().Any(r => r.Item1 == RecordState.Recording && (long)r.Item2 == 1)), "no second-1 report");
                recorder.StopRecord();
                Assert.True(WaitFor(() => log.Snapshot().Any(r => r.Item1 == RecordState.RecordCompleted)), "no completion report");
                Assert.Equal(RecordState.RecordCompleted, recorder.RecordState);

                var reports = log.Snapshot();
                var states = reports.Select(r => r.Item1).ToList();
                Assert.Single(states, RecordState.StartRecord);
                Assert.Single(states, RecordState.RecordCompleted);
                var completed = states.IndexOf(RecordState.RecordCompleted);
                Assert.True(states.IndexOf(RecordState.StartRecord) < completed);
                // Recording reports carry a long second count, and second 0 must be among them.
                var seconds = reports.Where(r => r.Item1 == RecordState.Recording).Select(r => (long)r.Item2).ToList();
                Assert.Contains(0L, seconds);
                Assert.True(states.LastIndexOf(RecordState.Recording) < completed);
                // The completion report carries a double duration, which must be at least one
                // second.
                Assert.True((double)reports[completed].Item2 >= 1.0);

                var file = reports[completed].Item3;
                Assert.Equal(file.LocalCachePath, recorder.localPath);
                Assert.StartsWith(ComponentManager.DeviceInfoProviderInstance().UserCacheAudioPath(), file.LocalCachePath);
                var bytes = File.ReadAllBytes(file.LocalCachePath);
                // "#!AMR\n" is the AMR file header. The file must also hold data after it.
                Assert.Equal("#!AMR\n", System.Text.Encoding.ASCII.GetString(bytes, 0, 6));
                Assert.True(bytes.Length > 6);
            }
        }
    }
}
