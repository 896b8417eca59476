/*
 * The first registration step: the user types a phone number, requests a verification code for it,
 * types the code, and presses agree so the server can check the pair. A passed check starts the
 * second step for a result; an Ok result from it finishes this activity and passes its data on. A
 * 60-second timer keeps the get-code button locked, and its tick and finish events rewrite the
 * button text. Each server call has its own token source, which a new call replaces and which
 * loading cancellation and OnDestroy cancel. An invite code chosen on a separate page is stored
 * and forwarded to the second step.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.solredex.controls;
using System;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.HttpRemote;

namespace com.solredex
{
    [Activity(Label = "Activity_Register_Frist_Act", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Activity_Register_Frist_Act : ActivityBase
    {
        /// <summary>
        /// Request code for the invitation page; must not equal REGIST2_REQUEST
        /// or the switch in OnActivityResult cannot tell them apart.
        /// </summary>
        private const int InviteCodeRequest  = 999;

        private ImageButton back_btn;
        private Button btn_agree;
        private EditText et_code;
        private EditText et_phone;
        private TextView yinsixieyi;
        /// <summary>
        /// Copies of the input text kept by the TextChanged handlers: etphone is trimmed, etcode is
        /// not; inviteCode stays null until the invitation page returns Ok with data.
        /// </summary>
        private string etcode;
        private string etphone;
        private string inviteCode;
        /// <summary>
        /// Built in OnCreate with a 60000 ms length and a 1000 ms tick interval.
        /// </summary>
        private EventCountDownTimer time;
        private Button btngetcode;
        /// <summary>
        /// Set on every tick and cleared on finish, so typing in the phone field does not overwrite
        /// the seconds label while the countdown runs.
        /// </summary>
        private bool isInCountDown = false;
        private LinearLayout layoutphone;
        private LinearLayout layoutcode;

        /// <summary>
        /// One source per kind of request; starting a new request cancels and replaces the old one,
        /// so a stale failing call finds its own token cancelled and returns without touching the
        /// UI.
        /// </summary>
        private System.Threading.CancellationTokenSource getCodeToken;
        private System.Threading.CancellationTokenSource checkCodeToken;

        private Button icode;

        protected override void OnCreate ( Bundle bundle )
        {
            base.OnCreate ( bundle );

            this.SetContentView ( Resource.Layout.activity_Regist_Frist );

            InitView ();

            //  60秒工人cd
            time = new EventCountDownTimer ( 60000 , 1000 );

            // Must follow InitView and the timer's creation, because it subscribes to events on
            // those fields.
            this.RegEvents ();
        }

        /// <summary>
        /// Requests a code only for a valid phone number, runs the call on the thread pool, and
        /// marshals every UI change back through XmRunOnUiThread.
        /// </summary>
        private async void btngetcode_Click ( object sender , EventArgs e )
        {
            var act = this;
            act.CloseInputMethod ( act.et_code );

            if ( this.validatePhoneNum () )
            {
                ( sender as View ).Clickable = false;

                this.btngetcode.Text = "获取中...";

                await Task.Run ( async () =>
              {
                  if ( getCodeToken == null )
                  {
                      getCodeToken = new System.Threading.CancellationTokenSource ();
                  }
                  else
                  {
                      if ( !getCodeToken.IsCancellationRequested )
                          getCodeToken.Cancel ();

                      getCodeToken = new System.Threading.CancellationTokenSource ();
                  }

                  // Held in a local so a later click that replaces getCodeToken does not change
                  // the token this call checks.
                  var tokenSource = getCodeToken;

                  ProcessResult rst = await WebServiceManager.Instance.UserManageServiceApi.GetRegistCode ( act.etphone , token: tokenSource.Token );

                  if ( rst.Successed )
                  {
                      act.XmRunOnUiThread ( () =>
                  {
                      // The label is not reset here; the first tick replaces the in-progress text
                      // with the seconds count.
                      time.Start ();
                      this.btngetcode.SetBackgroundResource ( Resource.Drawable.bt_bg_gray );
                  } );
                  }
                  else
                  {
                      // A cancelled call ends quietly and leaves the button text and clickability
                      // as they are.
                      if ( tokenSource.IsCancellationRequested )
                      {
                          return;
                      }

                      act.XmRunOnUiThread ( () =>
                      {
                          (sender as View).Clickable = true;

                          this.btngetcode.Text = "获取验证码";
                          this.btngetcode.SetBackgroundResource ( Resource.Drawable.bt_bg );
                          Toast.MakeText ( this, rst.ErrorMessage, ToastLength.Short ).Show ();
                      } );
                  }
              } );
            }
            else
            {
                // An invalid number sends no request and leaves the button unchanged.
                Toast.MakeText ( this , "请填写正确的手机号码" , ToastLength.Short ).Show ();
            }
        }

        private void RegEvents ()
        {
            // The back button and the hardware Back key both go through AskBack's confirmation.
            back_btn.Click += ( object param0 , EventArgs param1 ) => { AskBack (); };
            et_phone.TextChanged += this.et_phone_TextChanged;
            et_code.TextChanged += this.et_code_TextChanged;

            this.btngetcode.Click += this.btngetcode_Click;
            this.btn_agree.Click += this.btn_agree_Click;

            this.time.OnTicked += this.time_OnTicked;
            this.time.OnFinished += this.time_OnFinished;

            this.et_phone.FocusChange += this.et_phone_FocusChange;
            this.et_code.FocusChange += this.et_code_FocusChange;

            this.yinsixieyi.Click += this.yinsixieyi_Click;

            icode.Click += icode_Click;
        }

        /// <summary>
        /// Passes the current invite code (possibly null) so the invitation page can start from it;
        /// the answer arrives in OnActivityResult under InviteCodeRequest.
        /// </summary>
        private void icode_Click ( object sender , EventArgs e )
        {
            Intent intent = new Intent ( this , typeof ( activity_invitation_code ) );

            intent.PutExtra ( "icode" , this.inviteCode );

            this.StartActivityForResult ( intent , InviteCodeRequest );
        }

        private void yinsixieyi_Click ( object sender , EventArgs e )
        {
            // Opens the agreement page in the in-app browser activity, which receives the title
            // and url extras.
            Intent intent = new Intent ( this , typeof ( activity_browser ) );

            intent.PutExtra ( "title" , "注册与用户隐私协议" );
            intent.PutExtra ( "url" , "http://www.app-portal.example/AppPage/Agreement" );
            this.StartActivity ( intent );
        }

        /// <summary>
        /// The focus handlers only swap the background of the layout that wraps each field.
        /// </summary>
        private void et_code_FocusChange ( object sender , View.FocusChangeEventArgs e )
        {
            if ( e.HasFocus )
            {
                layoutcode.SetBackgroundResource ( Resource.Drawable.input_active_bg );
            }
            else
            {
                layoutcode.SetBackgroundResource ( Resource.Drawable.input_bg );
            }
        }

        private void et_phone_FocusChange ( object sender , View.FocusChangeEventArgs e )
        {
            if ( e.HasFocus )
            {
                layoutphone.SetBackgroundResource ( Resource.Drawable.input_active_bg );
            }
            else
            {
                layoutphone.SetBackgroundResource ( Resource.Drawable.input_bg );
            }
        }

        /// <summary>
        /// When the countdown ends, the label becomes the retry text only if the phone is still
        /// valid; the button is re-enabled either way.
        /// </summary>
        private void time_OnFinished ( object sender , EventArgs e )
        {
            isInCountDown = false;
            if ( validatePhoneNum () )
            {
                btngetcode.Text = "再次获取";
                btngetcode.SetBackgroundResource ( Resource.Drawable.bt_bg );
            }
            else
            {
                btngetcode.Text = "获取验证码";
            }
            btngetcode.Clickable = true;
        }

        private void time_OnTicked ( object sender , long e )
        {
            isInCountDown = true;
            // Integer division drops the fraction: 45500 shows "45秒", and 999 shows "0秒".
            btngetcode.Text = ( e / 1000 ) + "秒";
        }

        /// <summary>
        /// setBtnStatus enables this button whenever both fields are non-empty, so this handler
        /// still filters out invalid numbers and silently does nothing for them.
        /// </summary>
        private void btn_agree_Click ( object sender , EventArgs e )
        {
            CloseInputMethod ( et_phone );

            // 检查 手机号 验证码 的合法性
            bool phoneIsRight = validatePhoneNum ();

            if ( phoneIsRight && !string.IsNullOrEmpty ( etcode ) )
            {
                ShowLoading ( "验证中..." );
                
                // Not awaited; the background work blocks its pool thread on GetResult, while the
                // loading indicator and cancel tokens cover the wait.
                Task.Run ( () =>
               {
                   if ( checkCodeToken == null )
                   {
                       checkCodeToken = new System.Threading.CancellationTokenSource ();
                   }
                   else
                   {
                       if ( !checkCodeToken.IsCancellationRequested )
                           checkCodeToken.Cancel ();

                       checkCodeToken = new System.Threading.CancellationTokenSource ();
                   }
                   // Captured locally for the same reason as in btngetcode_Click.
                   var tokenSource = checkCodeToken;

                   ProcessResult<string> rst = WebServiceManager.Instance.UserManageServiceApi.CheckRegistCode ( etphone , etcode , token: tokenSource.Token ).GetAwaiter ().GetResult ();

                   if ( rst.Successed )
                   {
                       XmRunOnUiThread ( () =>
                      {
                          HideLoading ();

                          Intent intent = new Intent ( this , typeof ( Activity_Register_Second_Act ) );
                          // The second step receives the checked phone and code plus the invite
                          // code, which may still be null.
                          intent.PutExtra ( "etcode" , this.etcode );
                          intent.PutExtra ( "etphone" , this.etphone );
                          intent.PutExtra ( "icode" , inviteCode );
                          // The second step's result comes back through OnActivityResult under
                          // REGIST2_REQUEST.
                          this.StartActivityForResult ( intent , REGIST2_REQUEST );
                          OverridePendingTransition ( Resource.Animation.left_slide_in , Resource.Animation.left_slide_out );
                      } );
                   }
                   else
                   {
                       // A cancelled check skips HideLoading; OnCancelLoading has already run in
                       // the cancel-from-loading path.
                       if(tokenSource.IsCancellationRequested )
                       {
                           return;
                       }

                       var errorCode = rst.ErrorCode;

                       XmRunOnUiThread ( () =>
                      {
                          HideLoading ();

                          Toast.MakeText ( this , rst.ErrorMessage , ToastLength.Short ).Show ();

                      } );
                   }
               } );
            }
        }

        /// <summary>
        /// Must run after SetContentView, since FindViewById searches the inflated layout.
        /// </summary>
        private void InitView ()
        {
            btngetcode = FindViewById<Button> ( Resource.Id.bt_get_code );

            back_btn = FindViewById<ImageButton> ( Resource.Id.back_btn );

            btn_agree = FindViewById<Button> ( Resource.Id.btn_agree );

            et_code = FindViewById<EditText> ( Resource.Id.et_code );

            et_phone = FindViewById<EditText> ( Resource.Id.et_phone );

            layoutphone = FindViewById<LinearLayout> ( Resource.Id.layout_phone );
            layoutcode = FindViewById<LinearLayout> ( Resource.Id.layout_code );
            yinsixieyi = FindViewById<TextView> ( Resource.Id.yinsixieyi );
            icode = FindViewById<Button> ( Resource.Id.icode );
        }

        private void et_phone_TextChanged ( object sender , global::Android.Text.TextChangedEventArgs e )
        {
            // Trimming keeps surrounding spaces from failing ValidateHelper.IsTelephone.
            etphone = et_phone.Text.ToString ().Trim ();
            if ( !isInCountDown )
            {
                // Outside the countdown, editing the number resets any retry text back to the
                // initial label.
                btngetcode.Text = "获取验证码";
            }

            this.setBtnStatus ();
        }

        private void et_code_TextChanged ( object sender , global::Android.Text.TextChangedEventArgs e )
        {
            this.etcode = et_code.Text.ToString ();
            setBtnStatus ();
        }

        /// <summary>
        /// Only checks for non-empty text: a phone of "1" with a code of "x" enables the button,
        /// while an empty field in either grays it and disables it.
        /// </summary>
        private void setBtnStatus ()
        {
            if ( etphone == null || etcode == null || etphone == "" || etcode == "" )
            {
                btn_agree.SetBackgroundResource ( Resource.Drawable.btn_bg_gray );
                btn_agree.Enabled = false;
            }
            else
            {
                btn_agree.SetBackgroundResource ( Resource.Drawable.btn_bg );
                btn_agree.Enabled = true;
            }
        }

        /// <summary>
        /// etphone is null until the phone field first changes, so this can be called with null.
        /// </summary>
        private bool validatePhoneNum ()
        {
            return ValidateHelper.IsTelephone ( etphone );
        }

        /// <summary>
        /// Returning true consumes Back, so the activity closes only through AskBack's Yes path;
        /// other keys go to the base class.
        /// </summary>
        public override bool OnKeyDown (  global::Android.Views.Keycode keyCode ,  global::Android.Views.KeyEvent e )
        {
            if ( keyCode == Android.Views.Keycode.Back )
            {
                AskBack ();
                return true;
            }

            return base.OnKeyDown ( keyCode , e );
        }

        private void AskBack ()
        {
            // Handlers are attached after the dialog is shown; Yes calls XmFinish(false), and No
            // only closes the dialog.
            SystemAlertDialogManager manager = new SystemAlertDialogManager ( this );
            manager.ShowRecordingDialog ( "要放弃注册么？" , "确定" , "取消" );

            manager.YesClicked += ( a , b ) =>
              {
                  manager.CloseDialog ();
                  XmFinish ( false );
              };

            manager.NoClicked += ( a , b ) =>
              {
                  manager.CloseDialog ();
              };
        }

        /// <summary>
        /// Results under any other request code, and any result that is not Ok, are ignored, so
        /// cancelling the invitation page keeps the previous invite code.
        /// </summary>
        protected override void OnActivityResult ( int requestCode , Android.App.Result resultCode , Intent data )
        {
            switch ( requestCode )
            {
                case REGIST2_REQUEST:

                    if ( resultCode == Result.Ok )
                    {
                        // Finishing with the second step's data hands the registration result to
                        // whatever started this activity.
                        XmFinish ( true , data );
                    }

                    break;
                case InviteCodeRequest:
                    if ( resultCode == Result.Ok && data != null )
                    {
                        this.inviteCode = data.GetStringExtra ( "icode" );
                    }
                    break;
            }
        }

        /// <summary>
        /// Cancelling both sources makes any in-flight call that later fails return without a
        /// toast.
        /// </summary>
        protected override void OnCancelLoading ()
        {
            base.OnCancelLoading ();

            if ( getCodeToken != null && !getCodeToken.IsCancellationRequested )
                getCodeToken.Cancel ();

            if ( checkCodeToken != null && !checkCodeToken.IsCancellationRequested )
                checkCodeToken.Cancel ();
        }

        /// <summary>
        /// The timer is cancelled, and any exception from Cancel is swallowed, so the teardown
        /// cannot stop the token cancellation and base.OnDestroy that follow.
        /// </summary>
        protected override void OnDestroy ()
        {
            // 解决部分手机 直接关闭注册页面 获取验证码 timer 使用后 没有销毁的 问题
            if ( this.time != null )
            {
                try
                {
                    this.time.Cancel ();
                }
                catch { }
            }

            if ( getCodeToken != null && !getCodeToken.IsCancellationRequested )
                getCodeToken.Cancel ();

            if ( checkCodeToken != null && !checkCodeToken.IsCancellationRequested )
                checkCodeToken.Cancel ();

            base.OnDestroy ();
        }
    }
}
