/*
 * Records microphone audio to an AMR narrowband file and reports progress, together with the
 * file's attributes, to an IRecordStateChanged callback. StartRecord cancels or resets any earlier
 * session, takes a new cache path from the media provider, then configures and starts the
 * MediaRecorder. It also starts two timers: one reports a 0 to 6 volume level every 200 ms and one
 * reports elapsed seconds every second. A session ends through StopRecord, CancelRecord or the
 * recorder's max-duration info event; each halts both timers and reports a final state with
 * totalRecordSec.
 */
using System;
using Android.Media;
using Android.Util;
using Obvono.AndroidDriver;
using System.Threading.Tasks;
using Obvono.Messages;
using Obvono.Shared.Messages;
using Obvono.PlatformComponent;
using LocalMessage = Obvono.Shared.Messages.LocalMessage;
using System.Threading;

namespace com.solredex.controls
{
    public class XmAudioRecorder : IDisposable
    {
        /// <summary>
        /// Static lock, so StartRecord calls from any instance run one at a time.
        /// </summary>
        static object preapreLock = new object();
        MediaRecorder mRecorder;
        System.Threading.Timer _vueTimer, _countTimer;
        DateTime startTime;
        IRecordStateChanged _stateChanged;
        int _maxSeconds;
        long _nowSeconds;
        public string localPath;
        Obvono.PlatformComponent.FileAttribute _fileAttri;

        /// <summary>
        /// 当前的状态
        /// </summary>
        public RecordState RecordState { get; set; }
        double totalRecordSec;

        /// <summary>
        /// Checked after Prepare; setting it to true while StartRecord is preparing makes that call
        /// return without starting the recorder or reporting a state.
        /// </summary>
        public bool StopToken;

        public XmAudioRecorder(IRecordStateChanged stateChanged)
        {
            this._stateChanged = stateChanged;
            mRecorder = new MediaRecorder();
            mRecorder.Info += new EventHandler<MediaRecorder.InfoEventArgs>(mRecorder_Info);
        }

        public void StartRecord(int maxSeconds = 60,string taskId="")
        {
            lock (preapreLock)
            {
                this.StopToken = false;
                // A session that is preparing or running is cancelled, which stops the recorder,
                // deletes its file and reports Cancel. Otherwise a plain Reset returns the
                // recorder to its initial state.
                if (this.RecordState == RecordState.Prepare || this.RecordState == RecordState.Recording || this.RecordState == RecordState.RecrodingVUE)
                {
                    //录制过程中直接取消，防止取消失败
                    CancelRecord();
                }
                else
                {
                    try
                    {
                        mRecorder.Reset();
                    }
                    catch
                    {
                        ComponentManager.Logger.Error("preapreLock", "Reset异常");
                    }
                }
                this.RecordState = RecordState.Prepare;
                this._maxSeconds = maxSeconds;
                _nowSeconds = 0;
                totalRecordSec = 0;
                if (string.IsNullOrEmpty(taskId))
                {
                    // Each recording gets a new file attribute, either general or scoped to
                    // taskId, and localPath follows its LocalCachePath.
                    _fileAttri = ComponentManager.MediaResProvider().CreateVoice();
                }
                else
                {
                    _fileAttri = ComponentManager.MediaResProvider().CreateTaskVoice(taskId);
                }
               
                localPath = _fileAttri.LocalCachePath;

                try
                {
                    //准备写入文件
                    var dicPath = System.IO.Path.GetDirectoryName(localPath);
                    if (!System.IO.Directory.Exists(dicPath))
                    {
                        System.IO.Directory.CreateDirectory(dicPath);
                    }
                    //配置录音组建
                    mRecorder.SetAudioSource(AudioSource.Mic);
                    // MediaRecorder needs this order: source, then output format, then encoder and
                    // other settings, then output file and Prepare. Calling these out of order
                    // throws.
                    mRecorder.SetOutputFormat(OutputFormat.AmrNb);
                    mRecorder.SetAudioEncoder(AudioEncoder.AmrNb);
                    int channels = 1;
                    mRecorder.SetAudioChannels(channels);
                    // A limit of 60 becomes 60000 ms, and reaching it raises the Info event
                    // handled by mRecorder_Info.
                    mRecorder.SetMaxDuration(maxSeconds * 1000);//录音的时长
                    mRecorder.SetAudioEncodingBitRate(16);
                    mRecorder.SetOutputFile(localPath);
                    mRecorder.Prepare();
                    if (StopToken)
                    {
                        return;
                    }
                    mRecorder.Start();


                    this.RecordState = RecordState.StartRecord;
                    this.ReportState(this.RecordState, null);

                    startTime = DateTime.UtcNow;

                    //根据录音秒数设定定时器
                    this._vueTimer = new System.Threading.Timer(new System.Threading.TimerCallback(ChangeVUE), null, 200, 200);
                    // The seconds timer fires immediately, so its first report carries 0.
                    this._countTimer = new System.Threading.Timer(new System.Threading.TimerCallback(ChangeSec), null, 0, 1000);
                }
                catch (System.Exception e)
                {
                    // Any setup failure resets the recorder so the next StartRecord can configure
                    // it again, then reports Error.
                    mRecorder.Reset();
                    ComponentManager.Logger.Error("StartRecord", e.StackTrace);
                    this.RecordState = RecordState.Error;
                    this.ReportState(this.RecordState, null);
                }
            }
        }
        void ChangeVUE(object state)
        {
            try
            {
                var decibels = mRecorder.MaxAmplitude;
                int vol = 0;
                // Maps the peak amplitude since the last read to a level from 0 to 6 using integer
                // division. For example, 4000 gives 1, 12000 gives 2 + 1 = 3, 20000 gives 4 + 1 =
                // 5, and anything above 32000 gives 6.
                if (decibels <= 1000)
                {
                    vol = 0;
                }
                if (decibels <= 5000)
                {
                    vol = decibels / 2500;
                }
                else if (decibels <= 16000)
                {
                    vol = 2 + decibels / 8000;
                }
                else if (decibels <= 32000)
                {
                    vol = 4 + decibels / 16000;
                }
                else
                {
                    vol = 6;
                }

                this.ReportState(RecordState.RecrodingVUE, vol);
            }
            catch { }
        }
        void ChangeSec(object state)
        {
            this.RecordState = RecordState.Recording;
            ReportState(this.RecordState, _nowSeconds);
            // The count is reported before it is raised. With a 60 s limit the timer reports 0
            // through 60 and halts after reporting 60.
            if (this._nowSeconds == this._maxSeconds)
            {
                _countTimer.Change(-1, 0);
            }
            this._nowSeconds += 1;
        }

        private void mRecorder_Info(object sender, MediaRecorder.InfoEventArgs e)
        {
            //足够的录音时间
            if ((MediaRecorderInfo)e.What == MediaRecorderInfo.MaxDurationReached)
            {
                // Only the timers are halted and the elapsed time reported here; the recorder's
                // Stop is not called.
                this._vueTimer.Change(-1, 0);
                this._countTimer.Change(-1, 0);
                this.RecordState = RecordState.RecordCompleted;
                totalRecordSec = (DateTime.UtcNow - startTime).TotalSeconds;
                this.ReportState(this.RecordState, totalRecordSec);
            }
        }
        public void CancelRecord()
        {
            try
            {
                this._vueTimer?.Change(-1, 0);
                this._countTimer?.Change(-1, 0);
                if (this.RecordState == RecordState.Prepare) {
                    System.Threading.Thread.Sleep(200);
                }
                mRecorder.Stop();
                mRecorder.Reset();
                totalRecordSec = (DateTime.UtcNow - startTime).TotalSeconds;
                System.IO.File.Delete(localPath);
            }
            catch
            {
                // If Stop or the file delete throws, a Reset is still attempted and any error from
                // it is ignored.
                try
                {
                    mRecorder.Reset();
                }
                catch
                {
                }
            }
            finally
            {
                // Cancel is reported whether or not stopping succeeded, with the last computed
                // totalRecordSec.
                this.RecordState = RecordState.Cancel;
                this.ReportState(this.RecordState, totalRecordSec);
            }
        }
        public void StopRecord()
        {
            try
            {
                this._vueTimer.Change(-1, 0);
                this._countTimer.Change(-1, 0);
                // Elapsed time is taken before the wait below, so the 200 ms pause is not counted.
                totalRecordSec = (DateTime.UtcNow - startTime).TotalSeconds;
                if (this.RecordState == RecordState.Prepare)
                {
                    System.Threading.Thread.Sleep(200);
                }
                mRecorder.Stop();
                mRecorder.Reset();
                // A missing or empty output file is reported as Cancel rather than
                // RecordCompleted.
                if (!System.IO.File.Exists(this._fileAttri.LocalCachePath))
                {
                    this.RecordState = RecordState.Cancel;
                }
                else 
                {
                    var fifo = new System.IO.FileInfo(this._fileAttri.LocalCachePath);
                    if (fifo.Length == 0)
                    {
                        this.RecordState = RecordState.Cancel;
                    }
                    else
                    {
                        this.RecordState = RecordState.RecordCompleted;
                    }
                }
                
                this.ReportState(this.RecordState, totalRecordSec);
            }
            catch
            {
                // Any failure, including Stop throwing, is reported as Error with the elapsed
                // seconds.
                this.RecordState = RecordState.Error;
                this.ReportState(this.RecordState, totalRecordSec);
            }
        }

        public void Play()
        {

            MediaPlayer player = new MediaPlayer();
            // Prepare blocks the calling thread until the last recorded file is ready to play.
            player.SetDataSource(localPath);
            player.Prepare();
            player.Start();

        }

        private void ReportState(RecordState state, Object stateValue)
        {
            // The attribute reference is captured before the task starts, so each report carries
            // the file of the session that produced it even after StartRecord assigns a new one.
            var fileAttri = _fileAttri;
            Task.Run(() =>
            {
                if (this._stateChanged != null)
                {
                    ComponentManager.Logger.Debug("ReportState",state.ToString());
                    this._stateChanged.ReportState(fileAttri, state, stateValue);
                }

            });
        }
        public void Dispose()
        {
            if (this.mRecorder != null)
            {
                mRecorder.Dispose();
            }
            if (this._vueTimer != null)
            {
                this._vueTimer.Dispose();
            }
            if (this._countTimer != null)
            {
                this._countTimer.Dispose();
            }
        }
    }
}
