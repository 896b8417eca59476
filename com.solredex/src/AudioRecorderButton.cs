/*
 * Implements a hold-to-talk button: pressing starts an XmAudioRecorder, sliding the finger beyond
 * a margin around the button marks the take for cancelling, and lifting the finger stops it,
 * cancels it or rejects it as too short. The button is both the touch handler and the recorder's
 * callback target, so two paths share mCurState. OnTouchEvent tracks the finger, while ReportState
 * reacts to recorder states by showing or resetting the DialogManager popup. UI work from
 * callbacks goes through XmRunOnUiThread. A finished take is published through RecordeCompleted,
 * and BeginRecord is raised with true on press and false on completion.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;
using Obvono.AndroidDriver;
using Obvono.PlatformComponent;
using com.solredex.controls;

namespace com.solredex
{
    public class AudioRecorderButton : Button, IRecordStateChanged
    {

        /// <summary>
        /// Margin in touch pixels above and below the button that a move must pass before the
        /// finger counts as wanting to cancel; sideways there is no margin.
        /// </summary>
        private const int DISTANCE_Y_CANCEL = 50;

        /// <summary>
        /// Finger states kept in mCurState; ChangeState acts only when the value actually changes.
        /// </summary>
        private const int STATE_NORMAL = 1;
        private const int STATE_RECORDING = 2;
        private const int STATE_WANT_TO_CANCEL = 3;

        private int mCurState = STATE_NORMAL;

        private DialogManager mDialogManager;
        private XmAudioRecorder mAudioRecorder;
        private Activity mContext;
        /// <summary>
        /// Length in seconds and file of the last completed take, stored just before
        /// RecordeCompleted is raised.
        /// </summary>
        double totalseconds;
        FileAttribute fileattribute;

        public AudioRecorderButton(Context context) :
            base(context)
        {
            // The cast throws unless the context is an Activity.
            mContext = (Activity)context;
            mDialogManager = new DialogManager(context);
            // Passing this button lets the recorder report back through
            // IRecordStateChanged.ReportState.
            mAudioRecorder = new XmAudioRecorder(this);
        }

        /// <summary>
        /// Used when the button is inflated from a layout; it needs the same Activity cast and
        /// helpers as the code constructor.
        /// </summary>
        public AudioRecorderButton(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            mContext = (Activity)context;
            mDialogManager = new DialogManager(context);
            mAudioRecorder = new XmAudioRecorder(this);
        }

        /// <summary>
        /// Handed to StartRecord on each press; it stays null until SetTaskId is called.
        /// </summary>
        private string _taskId;
        public void SetTaskId(string taskId)
        {
            _taskId = taskId;
        }

        /// <summary>
        /// _startDt is set on every Down; totalDownMs is zeroed on Down and set to the press length
        /// on Up, so ReportState can tell whether the finger has already been lifted (non-zero) and
        /// after how long.
        /// </summary>
        DateTime _startDt;
        double totalDownMs;

        /// <summary>
        /// Down starts recording, Move switches between recording and want-to-cancel, Up finishes
        /// according to state and press length, and Cancel aborts; the event is always passed on to
        /// the base Button afterwards.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            int x = (int)e.GetX();
            int y = (int)e.GetY();
            
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    {
                        totalDownMs = 0;
                        _startDt = DateTime.Now;

                        mAudioRecorder.StartRecord(60,_taskId);
                        if (BeginRecord != null)
                        {
                            BeginRecord(true);
                        }
                        // The button changes its look at once, but the popup only appears when
                        // ReportState later receives StartRecord.
                        ChangeState(STATE_RECORDING);
                    }
                    break;
                case MotionEventActions.Up:

                    ComponentManager.Logger.Info("RecorderButton", "Up");
                    // Press length measured from Down; e.g. a finger lifted after 600 ms gives
                    // totalMs 600, below the 1000 ms minimum.
                    var totalMs = (DateTime.Now - _startDt).TotalMilliseconds;
                    totalDownMs = totalMs;


                    // While the recorder is recording, a slid-out finger cancels, a press under
                    // 1000 ms is cancelled with a toast, and a longer press stops the take
                    // normally.
                    if (mAudioRecorder.RecordState == RecordState.Recording)
                    {
                        if (mCurState == STATE_WANT_TO_CANCEL)
                        {
                            mAudioRecorder.CancelRecord();
                        }
                        else
                        {
                            if (totalMs < 1000)
                            {
                                ComponentManager.Logger.Info("RecorderButton", "录音时间太短取消录音");
                                if (mAudioRecorder.RecordState == RecordState.Recording)
                                    mAudioRecorder.CancelRecord();

                                // The toast appears only if the finger state is still recording.
                                if (mCurState == STATE_RECORDING)
                                {
                                    XmRunOnUiThread(() =>
                                    {
                                        Android.Widget.Toast.MakeText(mContext, "录音时间太短", ToastLength.Short).Show();
                                    });
                                }
                            }
                            else
                            {
                                mAudioRecorder.StopRecord();
                            }
                        }
                    }
                    else
                    {
                        // The recorder is not recording yet: a press under 1000 ms sets StopToken,
                        // cancels and resets the button and popup directly, while a longer press
                        // does nothing here.
                        if (totalMs < 1000)
                        {
                            mAudioRecorder.StopToken = true;
                            mAudioRecorder.CancelRecord();
                            Reset();
                        }
                    }


                    break;
                case MotionEventActions.Move:
                    // Cancel tracking only runs while recording; e.g. with the 50 px margin, a
                    // move to y = -60 switches to want-to-cancel and moving back to y = 10 returns
                    // to recording.
                    if (mAudioRecorder.RecordState == RecordState.Recording)
                    {
                        if (WantToCancel(x, y))
                        {
                            ChangeState(STATE_WANT_TO_CANCEL);
                        }
                        else
                        {
                            ChangeState(STATE_RECORDING);
                        }
                    }
                    break;
                // A gesture cancelled by the system takes the same abort path as an early short
                // press, whatever its length.
                case MotionEventActions.Cancel:
                    mAudioRecorder.StopToken = true;
                    mAudioRecorder.CancelRecord();
                    Reset();
                    break;
                default:
                    break;
            }

            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Sets the button's background and text for a finger state and mirrors it in the popup;
        /// repeated Move events with an unchanged state cause no redraw.
        /// </summary>
        private void ChangeState(int state)
        {
            if (mCurState != state)
            {
                mCurState = state;
                switch (state)
                {
                    case STATE_NORMAL:
                        SetBackgroundResource(Resource.Drawable.jly_chat_keyboard_hold_normal);
                        SetText(Resource.String.str_recorder_normal, TextView.BufferType.Normal);
                        break;
                    case STATE_RECORDING:
                        SetBackgroundResource(Resource.Drawable.jly_chat_keyboard_hold_pressed);
                        SetText(Resource.String.str_recorder_recording, TextView.BufferType.Normal);
                        mDialogManager.Recording();
                        break;
                    case STATE_WANT_TO_CANCEL:
                        Enabled = false;
                        SetBackgroundResource(Resource.Drawable.jly_chat_keyboard_hold_pressed);
                        SetText(Resource.String.str_recorder_want_cancel);
                        mDialogManager.WantToCancel();
                        break;
                    default:
                        break;
                }
            }
        }

        

        /// <summary>
        /// With Height 120, y = 170 still records and y = 171 cancels, while any x outside 0..Width
        /// cancels at once.
        /// </summary>
        private bool WantToCancel(int x, int y)
        {

            if (x < 0 || x > Width)
            {
                return true;
            }

            if (y < -DISTANCE_Y_CANCEL || y > Height + DISTANCE_Y_CANCEL)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Puts the button back in normal state and dismisses the popup on the UI thread; nothing
        /// runs once the activity is destroyed.
        /// </summary>
        private void Reset()
        {
            XmRunOnUiThread(() =>
            {
                ChangeState(STATE_NORMAL);
                if (mDialogManager != null) mDialogManager.DismissDialog();
            });
        }

        /// <summary>
        /// RecordeCompleted carries the file and seconds of a finished take; BeginRecord is raised
        /// with true on each press and false after completion.
        /// </summary>
        public event EventHandler<ChatAudioEventArgs> RecordeCompleted;
        public event Action<bool> BeginRecord;
        /// <summary>
        /// Callback from the recorder. sateValue carries a level for RecrodingVUE and the length in
        /// seconds for RecordCompleted. For other states it is not read.
        /// </summary>
        public void ReportState(FileAttribute file, RecordState state,object sateValue)
        {
            switch (state)
            {
                // Resets only if the finger state is not already normal.
                case RecordState.Stop:
                    if (mCurState != STATE_NORMAL)
                        Reset();
                    break;
                case RecordState.StartRecord:
                    ComponentManager.Logger.Info("RecorderButton", "StartRecord" + mCurState);


                    // Time from press to recorder start. The take is cancelled without a popup if
                    // the start took over 250 ms, or if the finger was already lifted in under 250
                    // ms; e.g. a start after 300 ms cancels, while one after 100 ms with the
                    // finger still down (totalDownMs 0) opens the popup.
                    var totalMs = (DateTime.Now - _startDt).TotalMilliseconds;
                    ComponentManager.Logger.Info("RecordState", "开始用时" + totalMs);

                    if ((totalMs > 250||(totalDownMs !=0 && totalDownMs<250)))        //点击后，在<250ms才进入录音状态，否则不显示弹框
                    {
                        
                        mAudioRecorder.CancelRecord();
                        break;
                    }
                    XmRunOnUiThread(() =>
                    {
                        // The popup is only created here; earlier DialogManager calls from
                        // ChangeState find no showing dialog and do nothing.
                        mDialogManager.ShowRecordingDialog();
                        if (mCurState != STATE_RECORDING)
                        {
                            ChangeState(STATE_RECORDING);
                        }
                    });
                    break;
                // Levels are ignored in the cancel state so the cancel popup is not overwritten.
                // The boxed value must be an int, and it is shifted by one: a value of 3 selects
                // drawable v4.
                case RecordState.RecrodingVUE:
                    XmRunOnUiThread(() =>
                    {
                        if (mCurState == STATE_WANT_TO_CANCEL) return;

                        mDialogManager.UpdateVoiceLevel((int)sateValue + 1);

                    });
                    break;
                case RecordState.RecordCompleted:
                    // The boxed length must be a double for this cast; the UI is reset before
                    // listeners are notified.
                    totalseconds = (double) sateValue;
                    fileattribute = file;
                    Reset();
                    if (RecordeCompleted != null)
                    {
                        var e = new ChatAudioEventArgs(fileattribute, totalseconds);
                        RecordeCompleted(null, e);
                    }

                    if (BeginRecord != null)
                    {
                        BeginRecord(false);
                    }
                    break;
                case RecordState.Cancel:
                    Reset();
                    break;
                case RecordState.NoRight:
                    // For a missing-permission state the UI is reset and a toast is shown.
                    Reset();
                    XmRunOnUiThread(() =>
                    {
                        Android.Widget.Toast.MakeText(mContext, "没有录音权限，请在系统设置中打开！", ToastLength.Short).Show();
                    });
                    break;
                case RecordState.RecordTooShort:
                    Reset();
                    break;
                default:
                    break;
            }
        }


        private void XmRunOnUiThread(Action action)
        {
            
            // Runs the action only while the hosting activity is alive. If the context is not an
            // ActivityBase, the action is silently dropped.
            if (mContext is ActivityBase && !((mContext as ActivityBase)._isDestroyed))
            {
                mContext.RunOnUiThread(action);
            }
           
        }

        /// <summary>
        /// Cancels only while the recorder is Recording or RecrodingVUE; other states are left
        /// alone.
        /// </summary>
        public void CheckAndDispose()
        {
            if (mAudioRecorder.RecordState == RecordState.Recording || mAudioRecorder.RecordState==RecordState.RecrodingVUE)
            {
                mAudioRecorder.CancelRecord();
            }
        }
    }

    /// <summary>
    /// Payload of RecordeCompleted: the recorded file and its length in seconds as reported by the
    /// recorder.
    /// </summary>
    public class ChatAudioEventArgs : EventArgs
    {
        public FileAttribute File;
        public double recorderseconds;
        public ChatAudioEventArgs(FileAttribute file, double recorderseconds)
        {
            File = file;
            this.recorderseconds = recorderseconds;
        }
    }






}
