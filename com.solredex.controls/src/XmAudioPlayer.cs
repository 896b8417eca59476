/*
 * Plays voice clips one at a time through one shared MediaPlayer and reports each state change to
 * the caller's IAudioStateChanged and to the AudioStateChanged event. PlayVoice plays a clip from
 * its local cache file, or first downloads it with WebClient and writes the cache, then prepares
 * it asynchronously. OnPrepared starts playback plus a 50 ms timer that reports position;
 * OnCompletion and OnError both end in Stop, which resets the player for the next clip. Init must
 * run before PlayVoice because it creates the player and registers this object as its listener.
 * OnSensorChanged re-prepares the current file on another audio stream and resumes from the
 * position saved in seekto.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Timers;
using Android.Content;
using Android.Media;
using Android.Runtime;
using Obvono.AndroidDriver;
using Obvono.Messages;
using Obvono.Shared.Messages;
using Android.Hardware;
using System.Threading;
using Java.Lang;
using Android.Net;


namespace com.solredex.controls
{
    public class XmAudioPlayer : Java.Lang.Object, MediaPlayer.IOnPreparedListener, MediaPlayer.IOnCompletionListener, MediaPlayer.IOnErrorListener, ISensorEventListener
    {
        private const string LOGTAG = "XmAudioPlayer";
        /// <summary>
        /// Created eagerly; the private constructor builds only _endPlayer, so _player stays null
        /// until Init.
        /// </summary>
        private static XmAudioPlayer _instance = new XmAudioPlayer();
        /// <summary>
        /// Static lock around PlayVoice, so two callers cannot set up the shared player at the same
        /// time.
        /// </summary>
        private static object playLockObj = new object();
        public event Action<string, AudioState, object> AudioStateChanged;
        public static XmAudioPlayer Instance
        {
            get { return _instance; }
        }
        AudioState _state;

        Context _context;
        MediaPlayer _player, _endPlayer;
        AudioManager _audio;
        SensorManager _sensorManager;
        Sensor _sensor;

        System.Threading.Timer _countTimer;
        bool _isWorking;
        IAudioStateChanged _nowStateChanged;
        /// <summary>
        /// _p0 identifies the clip currently loaded, and GetState and GetPosition answer only for
        /// that identifier. cacheFile is its local path, which OnSensorChanged reuses to reload the
        /// clip.
        /// </summary>
        string _p0, cacheFile;
        /// <summary>
        /// _totalMs is the clip duration set in OnPrepared; _nowMSeconds is raised by CountTimer
        /// and bounded by _totalMs.
        /// </summary>
        long _totalMs, _nowMSeconds;
        object _playState;
        private int sleepMs = 100;
        /// <summary>
        /// Raised on each PlayVoice call; a download callback compares its captured copy with it to
        /// recognise a superseded request.
        /// </summary>
        int _playSeq;
        private XmAudioPlayer()
        {
            _endPlayer = new MediaPlayer();
            _endPlayer.Looping = false;
        }
        public void Init(Context ct)
        {
            this._context = ct;
            this._player = new MediaPlayer();
            this._player.Looping = false;
            this._audio = AudioManager.FromContext(this._context);

            this._player.SetOnPreparedListener(this);
            this._player.SetOnCompletionListener(this);
            this._player.SetOnErrorListener(this);
        }

        public void PlayInfoVoice()
        {
        }
        public void Stop(object state = null)
        {
            Stop(true, state);
        }

        void Stop(bool noticy, object state = null)
        {
            try
            {
                if (_countTimer != null)
                {
                    // Change(-1, 0) suspends the timer without disposing it, because -1 is an
                    // infinite due time.
                    _countTimer.Change(-1, 0);
                }
                // Clearing seekto keeps the next clip from starting at the previous clip's saved
                // position.
                seekto = 0;
                _isWorking = false;
                _state = AudioState.Stop;
                _totalMs = 0;
                _nowMSeconds = 0;
                if (_player != null)
                {
                    // Stop is invalid while the player is idle or preparing and throws there;
                    // Reset is valid in every state, so it must still run.
                    try { _player.Stop(); } catch (Java.Lang.Throwable) { }
                    _player.Reset();
                }

                // PlayVoice passes false, so a caller replacing a clip sees the new Preparing
                // state without a Stop first.
                if (noticy)
                {
                    NoticyChanged(_state, state);
                }

            }
            catch (System.Exception e)
            {
                ComponentManager.Logger.Error("XmAudioPlayer", "StopERROR" + e.Message);
            }
        }

        public AudioState GetState(string p0)
        {
            // Any other identifier, or no clip loaded, reads as Stop.
            if (!string.IsNullOrEmpty(_p0) && _p0 == p0)
            {
                return this._state;
            }
            return AudioState.Stop;
        }

        public int GetPosition(string p0)
        {
            if (!System.String.IsNullOrEmpty(p0) && _p0 == p0)
            {
                // A position is given only while Preparing or Playing. The value is _nowMSeconds,
                // which CountTimer raises by 1 on each 50 ms tick.
                if (_state == AudioState.Playing || _state == AudioState.Preparing)
                {
                    return System.Convert.ToInt32(_nowMSeconds);
                }
                else
                {
                    return 0;
                }
            }
            return 0;
        }
        public bool IsWorking
        {
            get
            {
                return this._isWorking;
            }
        }

        public string PlayUrl
        {
            get
            {
                return this._p0;
            }
        }

        public void PlayVoice(string p0, IAudioStateChanged stateChanged, string taskId = "",object playState = null)
        {
            lock (playLockObj)
            {
                // A clip still in progress is stopped silently and the player reset, since
                // SetDataSource needs a player in the idle state.
                if (_isWorking)
                {
                    Stop(false, playState);
                }
                _isWorking = true;
                // seq is captured by the download callback below so it can tell whether it still
                // belongs to the latest request.
                int seq = ++_playSeq;
                try
                {
                    this._state = AudioState.Preparing;
                    this._playState = playState;
                    this._totalMs = 0;
                    this._nowMSeconds = 0;
                    this._nowStateChanged = stateChanged;
                    this._p0 = p0;

                    NoticyChanged(this._state, _playState);
                    ComponentManager.Logger.Info(LOGTAG, "开始播放语音文件" + p0);
                    // An empty taskId selects the general voice cache path; any other value scopes
                    // the cache path to that task.
                    if (string.IsNullOrEmpty(taskId))
                    {
                        this.cacheFile = ComponentManager.MediaResProvider().LocalVoiceCacheFile(this._p0);
                    }
                    else
                    {
                        this.cacheFile = ComponentManager.MediaResProvider().TaskLocalVoiceCacheFile(this._p0, taskId);
                    }

                    // A cached file skips the download and goes straight to asynchronous
                    // preparation, which ends in OnPrepared or OnError.
                    if (System.IO.File.Exists(cacheFile))
                    {
                        ComponentManager.Logger.Info(LOGTAG, "从本地播放" + cacheFile);
                        this._player.SetDataSource(this._context, global::Android.Net.Uri.Parse(cacheFile));
                        this._player.PrepareAsync();
                        NoticyChanged(this._state, _playState);
                    }
                    else
                    {
                        System.Net.WebClient client = new System.Net.WebClient();
                        // Progress reports Downloading with the percentage as the value, for
                        // example 40 at 40%.
                        client.DownloadProgressChanged += (object sender, System.Net.DownloadProgressChangedEventArgs e) =>
                        {
                            _state = AudioState.Downloading;
                            this.NoticyChanged(this._state, e.ProgressPercentage);
                        };
                        client.DownloadDataCompleted += (object sender, System.Net.DownloadDataCompletedEventArgs e) =>
                        {
                            // If PlayVoice has been called again since, _playSeq has moved on and
                            // this download is dropped without touching the player.
                            if (seq != _playSeq)
                            {
                                return;
                            }
                            if (e.Cancelled || e.Error != null)
                            {
                                ComponentManager.Logger.Info(LOGTAG, "下载失败" + e.Error.Message);
                                // Stop resets the player and reports Stop with the value error.
                                // Any cache file at this path is then deleted so that a later call
                                // downloads again, and Error is reported.
                                this.Stop(true, "error");
                                if (System.IO.File.Exists(cacheFile))
                                {
                                    System.IO.File.Delete(cacheFile);
                                }
                                _state = AudioState.Error;
                                this.NoticyChanged(this._state, "下载失败");
                            }
                            else
                            {
                                // The cache directory is created on demand before the bytes are
                                // written, so the next play of this clip finds it locally.
                                var dic = DicOfPath(cacheFile);
                                if (!System.IO.Directory.Exists(dic))
                                {
                                    System.IO.Directory.CreateDirectory(dic);
                                }
                                File.WriteAllBytes(cacheFile, e.Result);
                                this._player.SetDataSource(this._context, global::Android.Net.Uri.Parse (cacheFile));
                                this._player.PrepareAsync();
                                _state = AudioState.Preparing;
                                this.NoticyChanged(this._state, _playState);
                            }
                        };
                        string remotePath = ComponentManager.MediaResProvider().RemoteVoiceUrl(this._p0);
                        ComponentManager.Logger.Info(LOGTAG, "从远程下载" + remotePath);
                        client.DownloadDataAsync(new System.Uri(remotePath));
                        // Downloading is reported with 0 once the download has begun; later
                        // progress callbacks repeat the state with a percentage.
                        this._state = AudioState.Downloading;
                        NoticyChanged(this._state, 0);
                    }
                }
                catch
                {
                    // Any setup exception, such as a bad data source, reports Error with the value
                    // 0. _isWorking stays true, so the next PlayVoice stops and resets the player
                    // first.
                    this._state = AudioState.Error;
                    NoticyChanged(this._state, 0);
                }
            }
        }
        string DicOfPath(string path)
        {
            return System.IO.Path.GetDirectoryName(path);
        }

        public void OnPrepared(MediaPlayer mp)
        {
            // Duration is in milliseconds and becomes the upper bound for CountTimer's count.
            _totalMs = mp.Duration;
            _player.Start();
            //判断是否超时，如果超时就停止
            _countTimer = new System.Threading.Timer(new System.Threading.TimerCallback(CountTimer), null, 0, 50);
            // A position saved by OnSensorChanged is restored after re-preparation; for a fresh
            // clip, Stop has left it at 0.
            if (seekto > 0)
            {
                _player.SeekTo(this.seekto);
            }
            // Start is reported once and the state then becomes Playing without its own report,
            // since CountTimer's ticks report Playing.
            _state = AudioState.Start;
            NoticyChanged(_state, _playState);
            _state = AudioState.Playing;
        }
        void CountTimer(object state)
        {
            // Runs on a thread-pool thread every 50 ms. It stops itself once _isWorking is cleared
            // or the count reaches _totalMs, and each report carries the player's current position
            // in milliseconds.
            _nowMSeconds += 1;
            if (_isWorking && this._nowMSeconds < this._totalMs)
            {
                //还在工作
                NoticyChanged(AudioState.Playing, this._player.CurrentPosition);
            }
            else
            {
                _countTimer.Change(-1, 0);
            }
        }
        public void Dispose()
        {
            // Stop(false) resets the player without notifying listeners before the native objects
            // are released.
            this.Stop(false);
            if (this._player != null)
            {
                this._player.Dispose();
            }
            if (this._sensor != null)
            {
                this._sensor.Dispose();
            }
            if (this._countTimer != null)
            {
                this._countTimer.Change(-1, 0);
                this._countTimer.Dispose();
            }
            if (this._sensorManager != null)
            {
                this._sensorManager.Dispose();
            }
            if (_endPlayer!=null)
            {
                this._endPlayer.Dispose();
            }
            if (this._nowStateChanged!=null)
            {
                this._nowStateChanged.Dispose();
            }
        }

        public void OnCompletion(MediaPlayer mp)
        {
            // PlayCompleted is reported with the clip duration, and then Stop reports Stop with
            // the original play state.
            this._state = AudioState.PlayCompleted;
            NoticyChanged(_state, this._player.Duration);
            ComponentManager.Logger.Info(LOGTAG, "播放完成");
            Stop(true, this._playState);
        }

        public bool OnError(MediaPlayer mp, MediaError what, int extra)
        {
            ComponentManager.Logger.Info(LOGTAG, "播放错误");
            _state = AudioState.Error;
            NoticyChanged(_state, this._playState);
            // Returning true marks the error as handled, so MediaPlayer does not also call
            // OnCompletion.
            Stop(true, "error");
            return true;
        }

        public void OnAccuracyChanged(SensorType sensor, [GeneratedEnum] SensorStatus accuracy)
        {

        }

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        int seekto = 0;

        public void OnSensorChanged(SensorEvent e)
        {
            if (_player.IsPlaying)
            {
                var value = e.Values[0];//为0表示贴近耳朵，非0表示离开耳朵
                // A reading at the sensor's maximum range switches playback to the music stream,
                // and any nearer reading switches it to the voice-call stream.
                if (value == _sensor.MaximumRange)
                {
                    // The stream type can only be set before preparation. The position is
                    // therefore saved, the player reset and re-prepared, and OnPrepared seeks back
                    // to seekto.
                    this.seekto = this._player.CurrentPosition;
                    this._player.Reset();
                    this._player.SetAudioStreamType(global::Android.Media.Stream.Music);
                    this._player.SetDataSource(this._context, global::Android.Net.Uri.Parse(cacheFile));
                    System.Threading.Thread.Sleep(this.sleepMs);
                    this._player.PrepareAsync();
                }
                else
                {
                    this.seekto = this._player.CurrentPosition;
                    this._player.Reset();
                    this._player.SetAudioStreamType(global::Android.Media.Stream.VoiceCall);
                    this._player.SetDataSource(this._context, global::Android.Net.Uri.Parse(cacheFile));
                    System.Threading.Thread.Sleep(this.sleepMs);
                    this._player.PrepareAsync();
                }
            }
        }
        private void NoticyChanged(AudioState state, object sateValue)
        {
            Task.Run(() =>
            {
                //状态改变后的事件执行要异步执行，否则会影响到调用库的线程
                if (_nowStateChanged != null)
                {
                    // Each change goes to both the per-call callback and the shared event, and
                    // either may be absent.
                    _nowStateChanged.ReportState(_p0, state, sateValue);
                }
                if (this.AudioStateChanged != null)
                {
                    this.AudioStateChanged(_p0, state, sateValue);
                }
            });
        }
    }
}
