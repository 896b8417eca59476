/*
 * A press-and-hold record button: touching down starts the recorder, dragging outside the button's
 * bounds switches to a cancel state, and lifting the finger stops, cancels or discards the
 * recording depending on the recorder state and how long the button was held. The recorder reports
 * back through ReportState, which maps its states onto the button state and raises the public
 * events. mCurState, _startDt and totalDownMs are shared between the touch handler and that
 * callback; totalDownMs is zeroed on each Down so the callback can tell whether the finger is
 * still held. UI work goes through XmRunOnUiThread, which drops it unless the context is an
 * ActivityBase that is not destroyed.
 */
using System;
using com.solredex.controls;
using Android;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Obvono.PlatformComponent;
using Obvono.AndroidDriver;
using Resource = com.solredex.Resource;

namespace com.solredex
{
	/// <summary>
	/// 录音按钮
	/// </summary>
	public class AudioRecorderButtonH : Button, IRecordStateChanged
	{
		#region 参数定义
		/// <summary>
		/// Extra pixels allowed above the top or below the bottom edge before a drag counts as
		/// cancel; the horizontal check has no such margin.
		/// </summary>
		const int DISTANCE_Y_CANCEL = 50;
		const int STATE_NORMAL = 1;
		const int STATE_RECORDING = 2;
		const int STATE_WANT_TO_CANCEL = 3; 

		com.solredex.controls.XmAudioRecorder mAudioRecorder;

		Activity mContext;
		int mCurState = STATE_NORMAL;

		 double _totalseconds = 0;
		 FileAttribute _fileattribute;
		//录音开始
		DateTime _startDt;

		/// <summary>
		/// 手指按住录音按钮总共的时长
		/// </summary>
		private double totalDownMs = 0;

		#endregion
		#region events AND delegates
		public event EventHandler<HelpmeAudioEventArgs> RecordeCompleted;
		public event Action<long> RecordeTimes;
		public event Action<bool> BeginRecord;//是否开始录音
		public event Action<int> TouchState;
		public event Action<bool> RecordeCanceled;
		public event Action<bool> RecordeError;
		#endregion 

		
		
		public void StopRecord()
		{
			ChangeState(STATE_NORMAL);
			mAudioRecorder.CancelRecord();
		}

		#region XmAudioRecorder接口实现
		public void ReportState(FileAttribute p0, RecordState state, object sateValue)
		{			
			switch (state)
			{
				case RecordState.Prepare:
					if (mCurState != STATE_NORMAL)
					{
						Reset();
					}
					break;
				case RecordState.StartRecord:
					ComponentManager.Logger.Info("RecorderButton", string.Format("StartRecord{0}", mCurState));
					var m = (DateTime.Now - _startDt).TotalMilliseconds;
					ComponentManager.Logger.Info("RecordState", "开始用时" + m);
					// If the recorder started more than 250 ms after Down, or the finger was
					// already released after less than 250 ms (totalDownMs is then nonzero), the
					// start is cancelled instead of shown. E.g. Down at 0 and StartRecord at 300
					// ms gives a cancel.
					if (m > 250 || (totalDownMs != 0 && totalDownMs < 250))
					{
						mAudioRecorder.CancelRecord();
					}
					else
					{
						XmRunOnUiThread(()=> {
							if (mCurState != STATE_RECORDING)
							{
								ChangeState(STATE_RECORDING);
							}

						});
						
					}

					break;
				case RecordState.Recording:
					RecordeTimes?.Invoke((long)sateValue);
					break;
				case RecordState.RecrodingVUE:
					XmRunOnUiThread(() => {
					});
					
					break;
				case RecordState.RecordCompleted:
					// sateValue is unboxed as double here but as long in the Recording case, so a
					// boxed value of another type throws InvalidCastException.
					_totalseconds = (double)sateValue;
					_fileattribute = p0;
					Reset();
					if (RecordeCompleted != null)
					{
						var aar = new HelpmeAudioEventArgs(_fileattribute, _totalseconds);
						// Raised with a null sender; the file and its duration travel only in the
						// event args.
						RecordeCompleted(null, aar);
					}
					BeginRecord?.Invoke(false);

					break;
				case RecordState.Stop:
					
					break;
				case RecordState.Cancel:
					RecordeCanceled?.Invoke(true);
					Reset();
					break;
				case RecordState.NoRight:
					Reset();
					XmRunOnUiThread(()=> {

						Toast.MakeText(mContext, "没有录音权限，请在系统设置中打开！", ToastLength.Short).Show();
					});
					break;
				case RecordState.Error:
					RecordeError?.Invoke(true);
					Reset();
					break;
				default:
					break;
			} 
		}
		#endregion

		#region 构造
		public AudioRecorderButtonH(Context context) : base(context) 
		{
			// Both constructors create mAudioRecorder.
			mContext = (Activity)context;
			mAudioRecorder = new com.solredex.controls.XmAudioRecorder(this);
		}

		public AudioRecorderButtonH(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// Both constructors cast the context to Activity, so a non-Activity context throws
			// InvalidCastException.
			mContext = (Activity) context;
			mAudioRecorder =new com.solredex.controls.XmAudioRecorder(this);
		}
		#endregion

		public override bool OnTouchEvent(MotionEvent e)
		{
			
			int x = (int)e.GetX();
			int y = (int)e.GetY();

			
			switch (e.Action)
			{
				//开始
				case MotionEventActions.Down:

					// Cleared so ReportState treats the press as still held until Up or Cancel
					// stores its duration.
					totalDownMs = 0;
					//计时
					_startDt = DateTime.Now;

					mAudioRecorder.StartRecord(180, "");
					BeginRecord?.Invoke(true);					

					ChangeState(STATE_RECORDING);
					TouchState?.Invoke(0);
					break;
				//正在
				case MotionEventActions.Move:
					// Moves are ignored until the recorder reports Recording, so dragging off
					// during startup does not enter the cancel state.
					if (mAudioRecorder.RecordState == RecordState.Recording)
					{
						if (WantToCancel(x, y))
						{
							ChangeState(STATE_WANT_TO_CANCEL);
							TouchState?.Invoke(1);
							
						}
						else
						{
							ChangeState(STATE_RECORDING);
							TouchState?.Invoke(0);
						}
					}
					break;
				//完成
				case MotionEventActions.Up:
					TouchState?.Invoke(2);
					ComponentManager.Logger.Info("RecorderButton", "Up");
					var totalms = (DateTime.Now - _startDt).TotalMilliseconds;
					totalDownMs = totalms;
					if (mAudioRecorder.RecordState == RecordState.Recording)
					{
						// Release while in the cancel state discards the recording. Otherwise a
						// hold under 1000 ms (e.g. 800 ms) is discarded with a toast, and a longer
						// one is stopped normally.
						if (mCurState == STATE_WANT_TO_CANCEL)
						{
							mAudioRecorder.CancelRecord();
						}
						else if (totalms < 1000)
						{
							ComponentManager.Logger.Info("RecorderButton", "录音时间太短取消录音");

							mAudioRecorder.CancelRecord();
							XmRunOnUiThread(() =>
							{
								Toast.MakeText(mContext, "录音时间太短", ToastLength.Short).Show();
							});
						}
						else
						{
							mAudioRecorder.StopRecord();
						}
					}
					else
					{
						// Released before the recorder reached Recording: under one second, StopToken
						// is set before cancelling so the pending start is abandoned and the
						// button returns to normal.
						if (totalms < 1000)
						{
							mAudioRecorder.StopToken = true;
							mAudioRecorder.CancelRecord();
							Reset();
						}
					}
					

					break;
				case MotionEventActions.Cancel:
					TouchState?.Invoke(2);
					totalDownMs = (DateTime.Now - _startDt).TotalMilliseconds;
					// StopToken is set only if recording had not started yet; cancel and reset
					// happen either way.
					if (mAudioRecorder.RecordState != RecordState.Recording)
					{
						mAudioRecorder.StopToken = true;
					}
					mAudioRecorder.CancelRecord();
					Reset();
					break;

			}

			
			// Returns the base result so the Button's own press handling still runs.
			return base.OnTouchEvent(e);
		}
		#region 录音按钮状态

		private void ChangeState(int state)
		{
			// Requests for the current state do nothing, so repeated Move events don't reapply the
			// background.
			if (mCurState != state)
			{
				mCurState = state;
				switch (mCurState)
				{
					case STATE_NORMAL:
						SetBackgroundResource(Resource.Drawable.corners_btn_normal);
						break;
					case STATE_RECORDING:
						SetBackgroundResource(Resource.Drawable.corners_btn_record);
						break;
					case STATE_WANT_TO_CANCEL:
						// The cancel state also disables the button while showing the normal
						// background.
						Enabled = false;
						SetBackgroundResource(Resource.Drawable.corners_btn_normal);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// 是否取消
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private bool WantToCancel(int x, int y)
		{
			// With Width 200, x = 210 cancels; with the 50 px margin, y = -60 cancels and y = -40
			// does not.
			if (x < 0 || x > Width)
			{
				return true;

			}
			if ((y < -DISTANCE_Y_CANCEL || y > Height + DISTANCE_Y_CANCEL))
			{
				return true;

			}
			return false;
		}

		private void Reset()
		{
			// Every reset goes through XmRunOnUiThread, so if the context is not an ActivityBase
			// or is destroyed, the button keeps its current state.
			XmRunOnUiThread(() =>
			{
				ChangeState(STATE_NORMAL);
			});
		}

		private void XmRunOnUiThread(Action p0)
		{
			if (mContext is ActivityBase)
			{
				if ((mContext as ActivityBase)._isDestroyed == false)
				{
					mContext.RunOnUiThread(p0);
				}
			}
		}

		#endregion
	}



}
