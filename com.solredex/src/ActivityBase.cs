/*
 * Common base for the app's activities. It owns a progress dialog created in OnCreate and tracks
 * visibility between OnResume and OnPause. It also marks itself destroyed, so work posted back to
 * the UI thread after teardown is dropped. Subclasses get the logged-in user's id from stored
 * preferences and that user's database from it. They close with an Ok or Canceled result through
 * XmFinish, and NotifyInCome plays a notification sound and vibrates, subject to per-user
 * preference switches.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views.InputMethods;
using System;
using Obvono.AndroidDriver;
using Android.Util;
using com.solredex.controls;
using Obvono.Shared.Business;
using Obvono.Shared.LocalDb;
using Android.Views;

namespace com.solredex
{
    public class ActivityBase : Activity
    {
        public const int Begin_REQUEST = 1;
        public const int LOGIN_REQUEST = 10;
        public const int REGIST1_REQUEST = 20;
        public const int REGIST2_REQUEST = 21;
        public const int ChoosePic_REQUEST = 30;
        public const int TakePic_REQUEST = 31;
        public const int ClipPic_REQUEST = 40;
        public const int Pwdrec1_REQUEST = 50;
        public const int Pwdrec2_REQUEST = 51;
        public const int HelpMe_REQUEST = 60;
        public const int MyProfile_REQUEST = 70;//个人资料
        public const int Verified_REQUEST = 71;//前往重新认证
        public const int MotifyUserInfo_REQUEST = 80;//修改我的个人信息
        public const int SetNewPwd2_REQUEST = 90;//修改密码
        public const int MotifyBinPhone1_REQUEST = 100;//修改手机号码
        public const int MotifyBinPhone2_REQUEST = 100;//修改手机号码

        public const int MarkLocaltion_REQUEST = 200;//添加定位

        public const int TaskDetail = 110;//查看任务详情

        public const int ChargeMoney_REQUEST = 300;//充值
        public const int CashMoney_REQUEST = 301;//提现

        ProgressDialog _loading;
        bool _canCanced;

        /// <summary>
        /// True from OnResume until the next OnPause, so it reports whether the activity is in the
        /// foreground.
        /// </summary>
        protected bool ActivityIsVisiable { get; set; }

        /// <summary>
        /// Read from preferences on every access; 0 when no login id has been stored.
        /// </summary>
        protected long XmUserId
        {
            get { return ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0); }
        }

        /// <summary>
        /// Resolves the database for whichever user id is stored at the time of access, so it is
        /// looked up again on every use.
        /// </summary>
        protected ObvonoDb UserDb { get { return ComponentManager.ObvonoDbInstance(this.XmUserId); } }

        /// <summary>
        /// False before OnCreate has created the dialog, otherwise whether the dialog is currently
        /// on screen.
        /// </summary>
        public bool LoadingIsShowed
        {
            get
            {
                if (_loading == null)
                    return false;
                return _loading.IsShowing;
            }
        }

        public ActivityBase()
        {
        }

        public ActivityBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The screen density is read on each activity creation and used to convert a 104 dip
            // head image width, stored in shared configuration.
            DisplayMetrics dm = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(dm);

            float density = dm.Density;
            AppConfigConsts.GenelHeadImgWith = DisplayUtil.dip2px(104, density);
            _loading = new ProgressDialog(this);
            _loading.CancelEvent += _loading_CancelEvent;
        }
        void _loading_CancelEvent(object sender, System.EventArgs e)
        {
            OnCancelLoading();
        }
        /// <summary>
        /// Empty by default; override to stop the work the loading dialog stood for when the user
        /// cancels it.
        /// </summary>
        protected virtual void OnCancelLoading()
        {
        }

        protected void CloseInputMethod(View view)
        {
            var inputmethodmanager = (InputMethodManager)GetSystemService(InputMethodService);
            // The keyboard is only hidden when the input method manager reports itself active; the
            // view supplies the window token.
            bool isOpen = inputmethodmanager.IsActive;
            if (isOpen)
                inputmethodmanager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.NotAlways);
        }

        public void HideLoading()
        {
            if (_loading != null)
                _loading.Hide();
        }

        public virtual string LoadingTitle
        {
            get
            {
                return "加载中";
            }
        }
        public void ShowLoading(bool canCancelLoading = true)
        {
            ShowLoading(this.LoadingTitle, canCancelLoading);
        }
        /// <summary>
        /// Needs OnCreate to have run, since the dialog is created there; the same dialog is
        /// reused, so a second call only changes its message and cancelable flag.
        /// </summary>
        public void ShowLoading(string title, bool canCancelLoading = true)
        {
            _loading.SetMessage(title);
            _loading.SetCancelable(canCancelLoading);
            _loading.Show();
            _canCanced = canCancelLoading;
        }

        /// <summary>
        /// Actions queued once OnDestroy has begun are logged and dropped instead of being run
        /// against a torn-down activity.
        /// </summary>
        public void XmRunOnUiThread(Action action)
        {
            if (!_isDestroyed)
            {
                this.RunOnUiThread(action);
            }
            else
            {
                ComponentManager.Logger.Info("XmRunOnUiThread", "页面已销毁!!!!!!!");
            }
        }

        /// <summary>
        /// Sets Result.Ok when isOk is true and Result.Canceled otherwise, attaching data only when
        /// it is not null, then finishes; XmFinish() with no arguments closes as canceled.
        /// </summary>
        public void XmFinish(bool isOk = false, Intent data = null)
        {
            if (isOk)
            {
                if (data != null)
                    this.SetResult(Result.Ok, data);
                else
                    this.SetResult(Result.Ok);
            }
            else
            {
                if (data != null)
                    this.SetResult(Result.Canceled, data);
                else
                    this.SetResult(Result.Canceled);
            }
            Finish();
        }

        public bool _isDestroyed = false;
        protected override void OnDestroy()
        {
            // Set before base.OnDestroy so that any XmRunOnUiThread call from here on is refused.
            _isDestroyed = true;
            base.OnDestroy();

            if (_loading != null)
            {
                // Cancel can raise the cancel event, so an OnCancelLoading override may run during
                // teardown; the dialog is then dismissed and its handle disposed.
                _loading.Cancel();
                _loading.Dismiss();
                _loading.Dispose();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            ActivityIsVisiable = true;
        }
        protected override void OnPause()
        {
            base.OnPause();
            ActivityIsVisiable = false;
        }

        protected void NotifyInCome(bool voice = false, bool shake = true)
        {
            if (voice)
            {
                // No sound when the user has turned off voice notices or when the app's audio
                // player is already busy.
                bool dontNotifyMsgWithVoice = ComponentManager.PreferenceProviderInstance().GetBool("DontNotifyMsgWithVoice", this.XmUserId); ;
                if (!dontNotifyMsgWithVoice && !XmAudioPlayer.Instance.IsWorking)
                {
                    MediaPlayer mp = new MediaPlayer();
                    Android.Net.Uri alert = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                    mp.Looping = false;
                    mp.SetDataSource(this, alert);
                    // Preparation is asynchronous, so the audio player is checked again when it
                    // completes and the sound is skipped if playback began in the meantime.
                    mp.Prepared += (s, o) =>
                    {
                        if (!XmAudioPlayer.Instance.IsWorking)
                            mp.Start();
                    };
                    mp.PrepareAsync();
                }
            }
            if (shake)
            {
                bool dontNotifyMsgWithShake = ComponentManager.PreferenceProviderInstance().GetBool("DontNotifyMsgWithShake", this.XmUserId); ;
                if (!dontNotifyMsgWithShake)
                {
                    // Vibration pattern: wait 200 ms, then vibrate 200 ms; the repeat index -1
                    // makes the pattern play once.
                    long[] pattern = { 200, 200 };
                    Vibrator.FromContext(this).Vibrate(pattern, -1);
                }
            }
        }
    }
}
