// Stand-in for Mono.Android's Android.Media.MediaPlayer: no sound here; a prepared clip "plays" for its length
// (read from the AMR-NB or WAV file; 0 when unknown), then completes. Callbacks run on the creating thread's
// SynchronizationContext (the UI thread when made there), else on the thread pool. Starts are recorded. As on
// Android, Stop throws while idle, initialized or preparing.
using System;
using System.IO;
using System.Threading;
using Android.Content;
using Android.Runtime;

namespace Android.Media
{
    /// <summary>
    /// Tracks Android's player states under one lock and stands in for playback with a timer. A
    /// generation counter is raised by Start, SeekTo while playing, Stop, Reset and each loop, and
    /// it turns callbacks queued before the raise into no-ops.
    /// </summary>
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }

    public enum MediaError { Unknown = 1, ServerDied = 100 }

    public class MediaPlayer : Java.Lang.Object
    {
        const int MediaErrorIo = -1004;

        enum State { Idle, Initialized, Preparing, Prepared, Started, Stopped, Completed, Error }

        readonly object gate = new object();
        readonly SynchronizationContext context = SynchronizationContext.Current;
        State state = State.Idle;
        string source;
        int duration, position;
        DateTime startedAt;
        int generation;
        IOnPreparedListener preparedListener;
        IOnCompletionListener completionListener;
        IOnErrorListener errorListener;

        public interface IOnPreparedListener : IJavaObject { void OnPrepared(MediaPlayer mp); }
        public interface IOnCompletionListener : IJavaObject { void OnCompletion(MediaPlayer mp); }
        public interface IOnErrorListener : IJavaObject { bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra); }

        public event EventHandler Prepared;

        public bool Looping { get; set; }

        public void SetOnPreparedListener(IOnPreparedListener listener) { preparedListener = listener; }
        public void SetOnCompletionListener(IOnCompletionListener listener) { completionListener = listener; }
        public void SetOnErrorListener(IOnErrorListener listener) { errorListener = listener; }

        /// <summary>
        /// The stream type is ignored here, while Android routes the clip's audio to that stream.
        /// </summary>
        public void SetAudioStreamType([GeneratedEnum] Stream streamtype) { }

        public void SetDataSource(string path)
        {
            lock (gate)
            {
                Require(State.Idle);
                source = path;
                state = State.Initialized;
            }
        }

        public void SetDataSource(Context context, Android.Net.Uri uri)
        {
            // The context is unused. A content: URI is passed on as its text, so ReadDuration
            // gives 0 for it, whereas Android opens such a URI through the context's
            // ContentResolver.
            var scheme = uri.Scheme;
            SetDataSource(scheme == null || scheme == "file" ? uri.Path : uri.ToString());
        }

        /// <summary>Reads the clip's length; a missing local file throws, as a failed prepare does on Android.</summary>
        public void Prepare()
        {
            lock (gate)
            {
                Require(State.Initialized, State.Stopped);
                duration = ReadDuration(source);
                position = 0;
                state = State.Prepared;
            }
        }

        public void PrepareAsync()
        {
            int gen;
            lock (gate)
            {
                Require(State.Initialized, State.Stopped);
                state = State.Preparing;
                gen = generation;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                int length;
                try { length = ReadDuration(source); }
                catch (IOException) { Post(gen, () => Fail(MediaErrorIo)); return; }
                Post(gen, () =>
                {
                    lock (gate)
                    {
                        duration = length;
                        position = 0;
                        state = State.Prepared;
                    }
                    preparedListener?.OnPrepared(this);
                    Prepared?.Invoke(this, EventArgs.Empty);
                });
            });
        }

        public void Start()
        {
            lock (gate)
            {
                Require(State.Prepared, State.Started, State.Completed);
                if (state == State.Started)
                    return;
                if (state == State.Completed)
                    position = 0;
                state = State.Started;
                startedAt = DateTime.UtcNow;
                HostPaths.Record("play " + source);
                ScheduleCompletion();
            }
        }

        void ScheduleCompletion()
        {
            int gen = ++generation;
            int left = Math.Max(0, duration - position);
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                Post(gen, Complete);
            }, null, left, Timeout.Infinite);
        }

        void Complete()
        {
            lock (gate)
            {
                if (state != State.Started)
                    return;
                if (Looping)
                {
                    position = 0;
                    startedAt = DateTime.UtcNow;
                    ScheduleCompletion();
                    return;
                }
                position = duration;
                state = State.Completed;
            }
            completionListener?.OnCompletion(this);
        }

        void Fail(int extra)
        {
            lock (gate)
                state = State.Error;
            bool handled = errorListener != null && errorListener.OnError(this, MediaError.Unknown, extra);
            if (!handled)
                completionListener?.OnCompletion(this);
        }

        public void Stop()
        {
            lock (gate)
            {
                if (state == State.Stopped)
                    return;
                Require(State.Prepared, State.Started, State.Completed);
                generation++;
                state = State.Stopped;
            }
        }

        public void Reset()
        {
            lock (gate)
            {
                generation++;
                state = State.Idle;
                source = null;
                duration = position = 0;
            }
        }

        public void SeekTo(int msec)
        {
            lock (gate)
            {
                position = Math.Max(0, Math.Min(msec, duration));
                if (state == State.Started)
                {
                    startedAt = DateTime.UtcNow;
                    ScheduleCompletion();
                }
            }
        }

        public bool IsPlaying { get { lock (gate) return state == State.Started; } }

        public int Duration { get { lock (gate) return state == State.Idle || state == State.Initialized ? -1 : duration; } }

        public int CurrentPosition
        {
            get
            {
                lock (gate)
                {
                    if (state != State.Started)
                        return position;
                    return Math.Min(duration, position + (int)(DateTime.UtcNow - startedAt).TotalMilliseconds);
                }
            }
        }

        void Post(int gen, Action a)
        {
            Action run = () =>
            {
                lock (gate)
                    if (gen != generation)
                        return;
                a();
            };
            if (context != null)
                context.Post(_ => run(), null);
            else
                ThreadPool.QueueUserWorkItem(_ => run());
        }

        void Require(params State[] states)
        {
            // Android throws IllegalStateException for such calls, but this stub throws a plain
            // Java.Lang.Throwable, so a catch of the specific exception type will not see it.
            if (Array.IndexOf(states, state) < 0)
                throw new Java.Lang.Throwable("MediaPlayer called in state " + state);
        }

        protected override void Dispose(bool disposing)
        {
            Reset();
            base.Dispose(disposing);
        }

        /// <summary>Milliseconds of an AMR-NB (20 ms frames) or WAV file; 0 for other sources (URLs, system sounds, other formats).</summary>
        static int ReadDuration(string source)
        {
            if (source == null || source.Contains("://"))
                return 0;
            byte[] data = File.ReadAllBytes(source);
            var header = MediaRecorder.AmrHeader;
            if (data.Length >= header.Length && data.AsSpan(0, header.Length).SequenceEqual(header))
            {
                int[] sizes = { 12, 13, 15, 17, 19, 20, 26, 31, 5, 0, 0, 0, 0, 0, 0, 0 };
                int frames = 0;
                for (int i = header.Length; i < data.Length; i += 1 + sizes[(data[i] >> 3) & 0x0f])
                    frames++;
                return frames * 20;
            }
            if (data.Length >= 44 && data[0] == 'R' && data[1] == 'I' && data[8] == 'W' && data[9] == 'A')
            {
                int byteRate = BitConverter.ToInt32(data, 28);
                return byteRate <= 0 ? 0 : (int)((data.Length - 44) * 1000L / byteRate);
            }
            return 0;
        }
    }
}
